/*
 * Keeps a cursor over a list of error messages so a caller can step through them one at a time.
 * The constructor copies the list and starts at index 0. GetNextError and GetPreviousError move
 * the cursor and keep IsNextAvaiable and IsPreviousAvaiable in step, so callers can read these
 * flags to enable or disable navigation. ErrorMessageEventArgs pairs a current message with a
 * previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.Common;

namespace Sitemaster.Utility
{
    public class ErrorMessageEventArgs : EventArgs
    {
        public ErrorMessage CurrentException { get; private set; }
        public ErrorMessage PreviousException { get; private set; }

        public ErrorMessageEventArgs(ErrorMessage errorMessage, ErrorMessage previousErrorMessage)
        {
            CurrentException = errorMessage;
            PreviousException = previousErrorMessage;
        }
    }

    public class ErrorMessageManagement
    {
        int currentposition;
        List<ErrorMessage> errorMessagesList;
        public Dictionary<ErrorMessage, ExceptionControl> MappedError;
        public ErrorMessage Message { get; set; }
        public bool IsNextAvaiable { get; set; }
        public bool IsPreviousAvaiable { get; set; }

        public bool IsErroMessageListEmpty
        {
            get
            {
                if (errorMessagesList == null || errorMessagesList.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        public ErrorMessageManagement(List<ErrorMessage> errorMessages)
        {
            currentposition = 0;
            // ToList makes a separate list, so adding to or removing from the caller's list later
            // does not shift the cursor. The messages themselves are shared.
            errorMessagesList = errorMessages.ToList();
            if (errorMessages.Count > 1)
            {
                IsNextAvaiable = true;
            }
            MappedError = new Dictionary<ErrorMessage, ExceptionControl>();
        }

        public ErrorMessage GetCurrentError()
        {
            try
            {
                return errorMessagesList[currentposition];
            }
            catch
            {
                return null;
            }
        }

        public ErrorMessage GetNextError()
        {
            // IsNextAvaiable is cleared when the step lands on the last item. With 3 messages at
            // index 1, 1 + 2 == 3, so the cursor moves to index 2 with no next item left. At the
            // end of the list the method returns null and the cursor stays put.
            if (currentposition + 2 == errorMessagesList.Count)
            {
                IsNextAvaiable = false;
            }
            if (errorMessagesList.Count > currentposition + 1)
            {
                currentposition++;
                IsPreviousAvaiable = true;
                return errorMessagesList[currentposition];
            }
            return null;
        }

        public ErrorMessage GetPreviousError()
        {
            if (currentposition - 1 == 0)
            {
                IsPreviousAvaiable = false;
            }
            if (0 < currentposition)
            {
                currentposition--;
                IsNextAvaiable = true;
                return errorMessagesList[currentposition];
            }
            return null;
        }

        public List<ErrorMessage> GetALlErrorMessages()
        {
            return errorMessagesList;
        }

        /// <summary>
        /// Changes only the index. Neither flag is updated and the range is not checked, so a bad
        /// index makes GetCurrentError return null.
        /// </summary>
        public void SetCurrentPosition(int position)
        {
            currentposition = position;
        }
    }
}
