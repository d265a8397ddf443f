/*
 * Turns a caught exception into a failed OperationResult after reporting it to TinyInsights with
 * the given detail map. The two async overloads wait for the report to finish before they return.
 * HandleException starts the report through SafeFireAndForget and returns at once, for callers
 * that cannot await. Each overload sets IsSuccess to false and uses errorMessage as the message; a
 * null, empty or whitespace errorMessage, such as "  ", gets the login-failure text from
 * AppResources instead.
 */
using AlneTra.Models;
using AlneTra.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlneTra.Utility
{
    public class ExceptionManager
    {
        public ExceptionManager()
        {
        }

        public static async Task<OperationResult<T>> HandleExceptionAsync<T>(Exception ex, Dictionary<string, string> exDetails, string errorMessage = "")
        {
            var result = new OperationResult<T>();
            await TinyInsightsLib.TinyInsights.TrackErrorAsync(ex, exDetails);
            result.IsSuccess = false;
            result.Message = string.IsNullOrWhiteSpace(errorMessage) ? AppResources.warningLoginFail : errorMessage;
            return result;
        }

        public static async Task<OperationResult> HandleExceptionAsync(Exception ex, Dictionary<string, string> exDetails, string errorMessage = "")
        {
            var result = new OperationResult();
            await TinyInsightsLib.TinyInsights.TrackErrorAsync(ex, exDetails);
            result.IsSuccess = false;
            result.Message = string.IsNullOrWhiteSpace(errorMessage) ? AppResources.warningLoginFail: errorMessage;
            return result;
        }

        public static OperationResult HandleException(Exception ex, Dictionary<string, string> exDetails, string errorMessage = "")
        {
            var result = new OperationResult();
            // The report may still be running, or may fail unseen, after the result has been
            // returned.
            MvvmHelpers.Utils.SafeFireAndForget(TinyInsightsLib.TinyInsights.TrackErrorAsync(ex, exDetails));
            result.IsSuccess = false;
            result.Message = string.IsNullOrWhiteSpace(errorMessage) ? AppResources.warningLoginFail : errorMessage;
            return result;
        }

        public static void HandleWarning(string track, Dictionary<string, string> keyValue)
        {
        }

    }
}
