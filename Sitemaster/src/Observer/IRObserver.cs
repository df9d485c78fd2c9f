/*
 * When Update is called, copies the record this observer was built with into a static field shared
 * by all IRObserver instances, replacing any earlier value.
 */
using System;
using Sitemaster.Models;

namespace Sitemaster.Observer
{
    public class IRObserver : IObserver
    {
        public static SM_IR_InspectionRecords InspectionRecord;

        public SM_IR_InspectionRecords ObservedIR
        {
            get;
            private set;
        }
        public IRObserver (SM_IR_InspectionRecords _IR)
        {
            ObservedIR = _IR;
        }
        public void Update()
        {
            InspectionRecord = ObservedIR;
        }

    }
}
