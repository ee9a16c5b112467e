/*
 * Defines the exception types the repository layer works with. One carries a success flag, a
 * severity level and a possibly multi-line message. One carries a single message. One collects
 * validation errors keyed by property name. ErrorMessageException and InvalidDataException keep
 * their text in their own properties instead of passing it to the base Exception, so the base
 * Message does not show it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belbeza.Repository.Exceptions
{
    #region RestRepository exceptions

    /// <summary>
    /// Each constructor with parameters sets level to 700 unless a level is passed in, and sets
    /// errors to the opposite of success.
    /// </summary>
    public class ErrorMessageException : System.SystemException
    {
        public bool success { get; set; }
        public bool errors { get; set; }
        public int level { get; set; }
        public string errorMsg { get; set; }

        /// <summary>
        /// Leaves all four properties at their defaults: both flags false, level 0 and errorMsg
        /// null.
        /// </summary>
        public ErrorMessageException()
        {
            //Returning nothing, unhappy Gateway
        }

        public ErrorMessageException(string errorMsg)
        {
            //Returning one error message
            errors = true;
            success = false;
            level = 700;
            this.errorMsg = errorMsg;
        }

        public ErrorMessageException(bool success, string errorMsg)
        {
            //Returning one message
            errors = !success;
            this.success = success;
            level = 700;
            this.errorMsg = errorMsg;
        }

        /// <summary>
        /// Joins the list with newline characters, so ["a", "b"] gives a and b on separate lines.
        /// An empty list leaves errorMsg null, and leading empty strings add no newline, so ["",
        /// "b"] gives "b".
        /// </summary>
        public ErrorMessageException(List<string> errorMsgList)
        {
            //Returning error messages
            errors = true;
            success = false;
            level = 700;
            foreach(string s in errorMsgList){
                errorMsg += string.IsNullOrEmpty(errorMsg) ? "" : "\n";
                errorMsg += s;
            }
        }

        /// <summary>
        /// Joins messages the same way as the list-only constructor, but takes success from the
        /// caller, so it can carry messages that are not errors.
        /// </summary>
        public ErrorMessageException(bool success, List<string> errorMsgList)
        {
            //Returning happy messages
            errors = !success;
            this.success = success;
            level = 700;
            foreach(string s in errorMsgList){
                errorMsg += string.IsNullOrEmpty(errorMsg) ? "" : "\n";
                errorMsg += s;
            }
        }

        public ErrorMessageException(int level, string errorMsg)
        {
            //Returning one error message
            errors = true;
            success = false;
            this.level = level;
            this.errorMsg = errorMsg;
        }
    }


    public class InvalidDataException : System.SystemException
    {
        public string message { get; set; }
        public InvalidDataException(string _message)
        {
            message = _message;
        }
    }

    #endregion RestRepository exceptions




    #region Validation exceptions

    public class ValidationErrorException : System.SystemException
    {
        /// <summary>
        /// Keyed by property name, so a second error for the same property replaces the first.
        /// </summary>
        private Dictionary<string, ValidationError> errors { get; set; }

        public ValidationErrorException()
        {
            errors = new Dictionary<string, ValidationError>();
        }

        public void AddValidationError(string propertyName, ValidationError validationError)
        {
            errors[propertyName] = validationError;
        }

        public void AddValidationError(string propertyName, string errorMessage)
        {
            errors[propertyName] = new ValidationError(propertyName, errorMessage);
        }

        /// <summary>
        /// Merges another exception's errors into this one; when both hold the same property, the
        /// incoming error wins. For example, {A: x} merged with {A: y, B: z} gives {A: y, B: z}. A
        /// null argument leaves this unchanged.
        /// </summary>
        public void Add(ValidationErrorException errors)
        {
            if (errors != null && errors.errors != null)
            {
                this.errors = this.errors.Union(errors.errors).GroupBy(k => k.Key).ToDictionary(g => g.Key, g => g.Last().Value);
            }
        }

        /// <summary>
        /// A property with no recorded error is ignored.
        /// </summary>
        public void RemoveValidationError(string propertyName)
        {
            errors.Remove(propertyName);
        }

        /// <summary>
        /// Returns a new list, so adding or removing items in it does not change the stored errors.
        /// </summary>
        public List<ValidationError> GetValidationErrors()
        {
            return this.errors.Values.ToList();
        }
    }

    public class ValidationError
    {
        public string propertyName { get; set; }    //Property name that has an issue, e.g Month or Date, etc
        public string propertyValues { get; set; }
        public string propertyValue { get; set; }   //The invalid value submitted for this property
        public string errorCode { get; set; }
        public string errorMessage { get; set; }

        /// <summary>
        /// Provides way to create validation error placeholder that gets re-populated or used further later in the process.
        /// </summary>
        public ValidationError()
        {

        }

        /// <summary>
        /// Sets only the name and message; the other properties stay null.
        /// </summary>
        public ValidationError(string propertyName, string errorMessage)
        {
            this.propertyName = propertyName;
            this.errorMessage = errorMessage;
        }
    }


    #endregion Validation exceptions



}
