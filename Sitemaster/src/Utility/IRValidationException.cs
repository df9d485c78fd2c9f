/*
 * An exception that carries a list of ErrorMessage items. No message text is passed to the base
 * Exception.
 */
using System;
using System.Collections.Generic;
using Sitemaster.Models;

namespace Sitemaster.Utility
{
    public class IRValidationException : Exception
    {
        public List<ErrorMessage> ErrorMessages { get; private set; }
        public IRValidationException(List<ErrorMessage> errorMessages)
        {
            ErrorMessages = errorMessages;
        }
    }
}
