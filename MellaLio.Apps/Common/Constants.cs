/*
 * Holds app-wide settings as static members: the service base address, response buffer sizes and
 * timeouts, a lookup from operation names to fixed identifier strings, the two channel names
 * "Mail" and "Sms", and a per-platform key string. Some members are mutable static fields rather
 * than constants, so their values can be reassigned at run time.
 */
using System;
using System.Collections.Generic;

namespace MellaLio.Apps.Common
{
    public static class Constants
    {
        /// <summary>
        /// The service's base address, ending with "/"; the host may point it elsewhere at start.
        /// </summary>
        public static string ENDPOINT_URI_REST = "https://loans.example/WCF/ServiceAuth.svc/ep2/";
        public const Int32 MAX_RESPONSE_CONTENT_BUFFER_SIZE = 1024 * 1024 / 4; // 262144;
        /// <summary>
        /// Equals 10485760, forty times the non-stream limit of 262144.
        /// </summary>
        public const Int32 MAX_RESPONSE_CONTENT_BUFFER_SIZE_STREAM = 1024 * 1024*10; // 1048576 * 10
        public const Int32 ENDPOINT_TIMEOUT_SECOND = 10;
        /// <summary>
        /// The stream timeout holds the same value as the regular one.
        /// </summary>
        public const Int32 ENDPOINT_TIMEOUT_SECOND_STREAM = 10;

        /// <summary>
        /// Uses the default case-sensitive string comparer, so a lookup key must match the spelling
        /// here exactly, or the indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<string, string> MethodGuid = new Dictionary<string, string>() {
            { "Authentication", "AC1E5DFC-4116-4F0E-AC96-9474A773230B" },
            { "AuthenticationCode", "FD19A339-EF2B-48BA-9108-3D6BD9841BF3 " },
            { "AuthenticationSendCode", "56081FB9-452E-402F-8479-5532F8100232" },
            { "ChangePassword", "BBF91BEB-D66E-4A18-9EEA-A8998D6FAF8F" },
            { "ChangePhoneOrMail", "757F0C91-0387-4CE8-A5F8-FFDED3BEABB6" },
            { "DeleteAccount", "D353482F-7EDA-4BEB-A54E-468105D1282C" },
            { "RequestDoc", "A3B95D77-C2B7-4899-BF8B-0A3F188F3AB3" },
            { "RequestDocForAll", "A3B95D77-C2B7-4899-BF8B-0A3F188F3AB3" },
            { "SendForm", "467FD900-EF05-4765-99C0-878229DBF8ED" },
            { "SyncData",  "210975D0-7156-41EA-A28F-4D0CBF0A572E" },
            { "ReadMessage", "8AECA505-B4DA-4EFD-B03F-D0963CCC1410" },
            { "AcceptanceDisclaimer", "000BC8A6-E799-4B24-A265-4BF19C8AA8D0" },
            { "HomeIntegreted", "2AF1DC0B-6CDB-48E9-9729-12915F9E7475" }
        };

        public static string CodeByCanalMail = "Mail";

        public static string CodeByCanalSms = "Sms";

        /// <summary>
        /// Builds a new array on every access from the current values of the two mutable fields,
        /// mail first, then SMS. Changing the returned array leaves the fields untouched.
        /// </summary>
        public static string[] Codes { get { return new[] { CodeByCanalMail, CodeByCanalSms }; } }

        /// <summary>
        /// Holds one "platform=value" entry per platform, separated by ';'.
        /// </summary>
        public static string MOBILE_CENTER_API_KEY = "android=<ANDROID_APP_SECRET>;ios=<IOS_APP_SECRET>";
    }
}
