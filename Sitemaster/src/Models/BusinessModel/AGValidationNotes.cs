/*
 * Carries an AG validation result: a list of note texts, an invalid flag and a calculated
 * application date.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class AGValidationNotes
    {
        public List<string> AgNotesList { get; set; }
        public bool AgInvalidFlag { get; set; }
        public DateTime AgCalApplicationDate { get; set; }
    }
}
