/*
 * Judges a new password in two ways. IsSimilar compares it with the old one by Levenshtein edit
 * distance from the Fastenshtein library. IsStrength scores its makeup through the private
 * PasswordQuality class. Both return a pass or fail flag and hand back French advice texts from
 * I18N for display.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MellaLio.Apps.Common
{
    public static class PasswordValidation
    {
        public static bool IsSimilar(string oldPwd, string newPwd)
        {
            // Similar means at most half the longer length in edits. For example, "abcdef" to
            // "abcxyz" needs 3 edits against a limit of 3.0, so it counts as similar. A null
            // argument throws on Length.
            double limit = System.Math.Max(oldPwd.Length, newPwd.Length) / 2.0;

            return Fastenshtein.Levenshtein.Distance(oldPwd, newPwd) <= limit;
        }

        public static bool IsSimilar(string oldPwd, string newPwd, out string[] advices)
        {
            bool isSimilar = IsSimilar(oldPwd, newPwd);

            advices = isSimilar ? new string[] { I18N.PasswordValidation_IsSimilar } : new string[] { };

            return isSimilar;
        }

        public static bool IsStrength(string password, out string[] advices)
        {
            PasswordQuality passwordQuality = new PasswordQuality(password);

            passwordQuality.Execute();

            advices = passwordQuality.Advices.ToArray();

            // Scores add up to at most 0.94. Passing takes the 0.8 from all four character
            // classes, or three classes plus length and variety. "Abc123" scores 0.04 + 0.6 + 0.1
            // = 0.74 and passes, yet its advices still hold the special-character hint.
            return passwordQuality.Result >= 0.7f;
        }

        private class PasswordQuality
        {
            private int MinLength { get { return 6; } }

            public int Length { get; private set; }
            public int Distinct { get; private set; }
            public int Lower { get; private set; }
            public int Upper { get; private set; }
            public int Digit { get; private set; }
            public int Special { get; private set; }
            public float Result { get; private set; }

            private string pwd;

            public List<string> Advices;

            public PasswordQuality(string pwd)
            {
                this.pwd = pwd;

                Advices = new List<string>();
            }

            /// <summary>
            /// Execute adds to Result and Advices without resetting them, so it is meant to run
            /// once per instance. The letter patterns are ASCII only, so "é" counts as special, not
            /// as lower case.
            /// </summary>
            public void Execute()
            {
                Length = pwd.Length;
                Distinct = pwd.ToCharArray().Distinct().Count();

                Regex regexLower = new Regex("[a-z]");
                Lower = regexLower.Matches(pwd).Count;

                Regex regexUpper = new Regex("[A-Z]");
                Upper = regexUpper.Matches(pwd).Count;

                Regex regexDigit = new Regex("[0-9]");
                Digit = regexDigit.Matches(pwd).Count;

                Regex regexSpecial = new Regex(@"[^0-9a-zA-Z]");
                Special = regexSpecial.Matches(pwd).Count;

                // An empty password fails every check below, which leaves Result at 0 with all six
                // advices.
                if (Length >= MinLength)
                {
                    Result += 4f / 100f;
                }
                else
                {
                    Advices.Add(string.Format(I18N.PasswordValidation_MinLength_Format, MinLength));
                }

                if (Lower > 0)
                {
                    Result += 20f / 100f;
                }
                else
                {
                    Advices.Add(I18N.PasswordValidation_Lower);
                }

                if (Upper > 0)
                {
                    Result += 20f / 100f;
                }
                else
                {
                    Advices.Add(I18N.PasswordValidation_Upper);
                }

                if (Digit > 0)
                {
                    Result += 20f / 100f;
                }
                else
                {
                    Advices.Add(I18N.PasswordValidation_Digit);
                }

                if (Special > 0)
                {
                    Result += 20f / 100f;
                }
                else
                {
                    Advices.Add(I18N.PasswordValidation_Special);
                }

                // More than half the characters must differ: "aaaabb" has 2 distinct out of 6, not
                // above 3, so it gets the distinct advice.
                if (Distinct > Length / 2f)
                {
                    Result += 10f / 100f;
                }
                else
                {
                    Advices.Add(I18N.PasswordValidation_Distinct);
                }
            }
        }
    }
}
