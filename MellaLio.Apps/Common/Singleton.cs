/*
 * Keeps app-wide session state in one lazily created instance reached through Current, mixing
 * in-memory properties with values persisted through CrossSettings. Id and LastDisclaimer use the
 * plain string preference pair, while DeviceId uses the JSON pair, so each key must be read back
 * by the pair that wrote it.
 */
using MellaLio.Auth.Models;

using MellaLio.Apps.Models;
using MellaLio.Apps.ViewModels;
using Plugin.Settings;
using System;
using System.Collections.Generic;

namespace MellaLio.Apps.Common
{
    public class Singleton : ViewModel
    {
        static Singleton _instance;
        /// <summary>
        /// Built on first access and returned on every later read.
        /// </summary>
        public static Singleton Current { get { return _instance ?? (_instance = new Singleton()); } }

        #region Annonym
        public string TokenWithoutValidation { get; set; }
        public string Token { get; set; }

        public void PreLoad()
        {
        }

        public void SetPreference(string key, string value)
        {
            // A null value is not written, so the previously stored value for the key stays in
            // place.
            if (value != null)
            {
                CrossSettings.Current.AddOrUpdateValue(key, value);
            }
        }

        public string GetPreference(string key)
        {
            return CrossSettings.Current.GetValueOrDefault(key, "");
        }

        [Obsolete]
        public void SetPreference<T>(string key, T value)
        {
            if (value != null)
            {
                // Values are stored as JSON, so a string keeps its quotes and must be read back
                // through GetPreference<T>.
                string objAsString = Newtonsoft.Json.JsonConvert.SerializeObject(value);
                CrossSettings.Current.AddOrUpdateValue(key, objAsString);
            }
        }

        [Obsolete]
        public T GetPreference<T>(string key)
        {
            string objAsString = CrossSettings.Current.GetValueOrDefault(key, "");
            if (!String.IsNullOrEmpty(objAsString))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(objAsString);
            }
                return default(T);
        }

        public string Id
        {
            get
            {
                return GetPreference("Id");
            }
            set
            {
                // Null is turned into an empty string so that clearing Id overwrites the stored
                // value instead of being skipped.
                SetPreference("Id", value ?? "");
            }
        }

        public string FullName { get; set; }
        public bool ChangePasswordRequired { get; set; }
        public bool CodeRequired { get; set; }
        public string Disclaimer { get; set; }

        public string LastDisclaimer
        {
            get
            {
                var last = GetPreference("LastDisclaimer");
                // A blank stored value falls back to the localized text; the fallback is returned
                // but not saved.
                if (string.IsNullOrWhiteSpace(last))
                {
                    last = I18N.Disclaimer_Last;
                }
                return last;
            }
            set
            {
                SetPreference("LastDisclaimer", value);
            }
        }

        public string Mail { get; set; }
        public string Phone { get; set; }
        public MellaLioData Data { get; set; }
        public Message MessageSelected { get; set; }

        public int MessagesUnread { get; set; }

        private Type _nextPage;
        public Type NextPage
        {
            get { return _nextPage; }
            set
            {
                SetProperty(ref _nextPage, value);
            }
        }
        #endregion

        private Singleton() { }
        

        private Validator _Validator;
        /// <summary>
        /// Created on first use and reused; each new Validator adds its rules to a static
        /// dictionary shared by every instance.
        /// </summary>
        public Validator Validator { get { return _Validator ?? (_Validator = new Validator()); } }

        #region DeviceId
        public Guid? DeviceId
        {
            get
            {
                var preference = GetPreference<string>("DeviceId");
        
                if (string.IsNullOrWhiteSpace(preference))
                {
                    return null;
                }

                // The Guid constructor throws on text that is not a valid Guid format.
                var value = new Guid(preference);

                // An all-zero Guid is reported as no device id, the same as a missing preference.
                if (value == Guid.Empty)
                {
                    return null;
                }

                return value;
            }
            set
            {
                SetPreference<string>("DeviceId", value?.ToString());
            }
        }
        #endregion

        #region Product
        public Tuple<string, string> SelectedProduct { get; set; }
        #endregion
    }
}
