/*
 * Holds settings for handling a failed HTTP request: when to continue despite an error (any error,
 * 404, a status code or regex, a message substring) and whether to save an error flag under a
 * named variable.
 */
using System.ComponentModel;

namespace TelriTor.Common.Web
{
    public class HttpErrorHandlingOptions
    {
        public HttpErrorHandlingOptions()
        {
            // Defaults compare for equality with 404.
            this.MatchForEqual = true;
            this.ErrorStatusCodeToMatch = 404;
        }
        public bool SaveErrorFlag;
        public string ErrorFlagVariableName;

        [DefaultValue(true)]
        public bool MatchForEqual { get; set; }

        public bool ConsumeResponseOnError { get; set; }
        public bool ContineOn404Error { get; set; }
        public bool ContineOnAnyError { get; set; }
        public bool ContineOnErrorForMessage { get; set; }
        public bool ContineOnErrorForStatusCode { get; set; }
        public int ErrorStatusCodeToMatch { get; set; }
        public string ErrorStatusCodeToMatchRegex { get; set; }
        public string ErrorSubstringToMatch { get; set; }

    }
}
