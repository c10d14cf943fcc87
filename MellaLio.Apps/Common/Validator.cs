using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Numerics;


namespace MellaLio.Apps.Common
{
    /// <summary>
    /// Checks field values against rules that are either delegates or names registered in a shared
    /// static table.
    /// </summary>
    public class Validator
    {
        private bool m_allValid = true;
             
        /// <summary>
        /// Flag that indicate that everything is valid or not.
        /// </summary>
        public bool allValid
        { 
            get 
            {
                return m_allValid;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Validator()
        {
            // Registers the built-in rules into the static dictionary. Dictionary.Add throws on a
            // duplicate name, so constructing a second Validator in the same process fails here.
            Rules();
        }

        /// <summary>
        /// Validate a variable using the spécified rules to validate.
        /// </summary>
        /// <param name="Champ">The var to validate us multiple rules.</param>
        /// <param name="regles">A list of rules to validate the var.</param>
        /// <returns>true or false</returns>
        public bool Validate(object Champ, params Func<bool>[] regles)
        {
            // Stops at the first failing rule. No rules at all counts as valid.
            foreach (Func<bool> regle in regles)
            {
                //Is the rule returning false ?
                if (!regle())
                    return false; //He is invalid.
            }

            return true; //No error, the var is corrrect.
        }

        /// <summary>
        /// Validate a variable using the spécified rules to validate.
        /// </summary>
        /// <param name="ChampValeur">The var to validate us defined rules in RulesFunctions.</param>
        /// <param name="regles">A list of rules to validate the var.</param>
        /// <returns>true or false</returns>
        public bool Validate(string ChampValeur, params Func<string, bool>[] regles)
        {
            foreach (Func<string, bool> regle in regles)
            {
                //Is the rule returning false ?
                if (!regle(ChampValeur))
                    return false; //He is invalid.
            }

            return true; //No error, the var is corrrect.
        }
               
        /// <summary>
        /// Valid all of a string depending of rules.        
        /// </summary>
        /// <param name="ChampValeur">The var to validate.</param>
        /// <param name="regles">The rules to validate the var.</param>
        /// <returns>True or False</returns>
        public bool Validate(string ChampValeur, params string[] regles)
        {
            // Each rule is written as "name" or "name|option|value". The first part picks the
            // function, and the whole split array is passed in, so index 1 is the option and index
            // 2 is the value.
            foreach (string regle in regles)
            {
                //Is the rule returning false ?
                if (!m_RulesFunctions[regle.Split('|').First()](ChampValeur, regle.Split('|')))
                    return false; //He is invalid.
            }
            
            return true; //No error, the var is corrrect.
        }
        
        //Dictionary contening the rules witch we can call by the name and define behavior when we call them
        //in default rules or custom rules
        private static Dictionary<string, Func<string, string[], bool>> m_RulesFunctions = new Dictionary<string, Func<string, string[], bool>>();
        /// <summary>
        /// Dictionary contening the rules witch we can call by the name and define behavior when we call them
        /// in default rules or custom rules.
        /// </summary>
        public static Dictionary<string, Func<string, string[], bool>> RulesFunctions
        {
            get { return Validator.m_RulesFunctions; }
            set { Validator.m_RulesFunctions = value; }
        }
        
        /// <summary>
        /// With this the we can create custom rules or edit the existing.
        /// </summary>
        private void Rules()
        {
            // Is it empty ?
            m_RulesFunctions.Add("required", (ValueChamp, rulesDivisees) =>
            {
                // A null value counts as empty; only surrounding whitespace is trimmed before the
                // length is checked.
                ValueChamp = (ValueChamp ?? "").Trim();
                return ValueChamp.Length > 0;
            }
            );

            // Ignore field
            m_RulesFunctions.Add("notRequired", (ValueChamp, rulesDivisees) =>
            {
                return true;
            }
            );

            //Test that it's contains only alpha character.
            m_RulesFunctions.Add("stringOnlyChar", (ValueChamp, rulesDivisees) => {
                // Each word must start with one capital followed by at least one lowercase or
                // accented letter, with at most one whitespace between words. For example, "Jean
                // Dupont" passes and "jean" or "J" fails.
                return (ValueChamp != null && Regex.IsMatch(ValueChamp, "^([A-Z]{1,1}([a-zàáâäãåąčćęèéêëėįìíîïłńòóôöõøùúûüųūÿýżźñçčšžÀÁÂÄÃÅĄĆČĖĘÈÉÊËÌÍÎÏĮŁŃÒÓÔÖÕØÙÚÛÜŲŪŸÝŻŹÑßÇŒÆČŠŽ∂ð\\-'_]+)([\\s]{1,1})?)+$"));
            }
            ); 

            m_RulesFunctions.Add("login", (ValueChamp, rulesDivisees) =>
            {
                ValueChamp = ValueChamp?.Trim();

                // Only digits, capital letters and the listed symbols are allowed after trimming,
                // so any lowercase letter fails.
                return (ValueChamp != null && Regex.IsMatch(ValueChamp, "^[0-9A-ZÀÁÂÄÃÅĄĆČĖĘÈÉÊËÌÍÎÏĮŁŃÒÓÔÖÕØÙÚÛÜŲŪŸÝŻŹÑßÇŒÆČŠŽ∂ð\\-'_]+$"));
            }
            ); 
            
            // Is it string ? Parameters allow to check min length and max length.
            m_RulesFunctions.Add("string", (ValueChamp, rulesDivisees) =>
            {
                //Have a value ?
                if (ValueChamp == null)
                    return false;

                int n;
                
                // With no options, any non-null string passes. For example, "string|max|10"
                // accepts up to 10 characters. An option other than min or max fails.
                if (rulesDivisees.Length > 1)
                {
                    if (int.TryParse(rulesDivisees[2], out n))
                    {
                        switch (rulesDivisees[1])
                        {
                            case "min":
                                return (ValueChamp.Length >= n);
                            case "max":
                                return ValueChamp.Length <= n;
                            default:
                                return false;
                        }
                    }
                }
                return true;
            }
            ); 
            
            //Is an integer ? Parameters allow to define the min and the max.
            m_RulesFunctions.Add("int", (ValueChamp, rulesDivisees) =>
            {
                // Only unsigned digit runs pass, so "-3" and "1.5" are rejected before the bounds
                // are checked.
                ValueChamp = ValueChamp.Trim();
                //check via regular expression that all character are digits then try to cast it in an integer.
                if (!Regex.IsMatch(ValueChamp, "^\\d+$"))
                {
                    return false;
                }

                int bound;
                BigInteger number;
                
                //ok it's a digit, will true by default
                if (rulesDivisees.Length > 1)
                {
                    // For "int|min|5", a value of "7" passes because 7 >= 5. A digit string too
                    // large for int is still compared, so it fails a max bound.
                    if (int.TryParse(rulesDivisees[2], out bound) && BigInteger.TryParse(ValueChamp, out number))
                    {
                        switch (rulesDivisees[1])
                        {
                            case "min":
                                return (number >= bound);
                            case "max":
                                return (number <= bound);
                            default:
                                return false;
                        }
                    }
                }
                return true;
            }
            ); 
            
            //Is an email ?
            m_RulesFunctions.Add("email", (ValueChamp, rulesDivisees) =>
            {
                //should be string
                if (!Validate(ValueChamp, "string"))
                {
                    return false;
                }
                //should not be empty
                if (!Validate(ValueChamp, "required"))
                {
                    return false;
                }
                // Leading or trailing whitespace makes the address invalid rather than being
                // trimmed away.
                if (Regex.IsMatch(ValueChamp, "(^\\s)|(\\s$)"))
                {
                    return false;
                }
                //Trim all blank characters on the begining and at the end
                ValueChamp = ValueChamp.Trim();

                return Regex.IsMatch(ValueChamp, "^[\\w!#$%&\'*+\\-/=?\\^_`{|}~]+(\\.[\\w!#$%&\'*+\\-/=?\\^_`{|}~]+)*@((([\\-\\w]+\\.)+[a-zA-Z]{2,})|(([0-9]{1,3}\\.){3}[0-9]{1,3}))$");
            }
            ); 
            
            //Is a double ?
            m_RulesFunctions.Add("double", (ValueChamp, rulesDivisees) =>
            {
                //Try to cast the var into a double.
                ValueChamp = ValueChamp.Trim();
                double n;
                // Parsing uses the current culture, so the decimal separator that is accepted
                // depends on the device settings.
                return double.TryParse(ValueChamp, out n);
            }
            ); 
            
            //Is an float ?
            m_RulesFunctions.Add("float", (ValueChamp, rulesDivisees) =>
            {
                //Try to cast the var into a float.
                ValueChamp = ValueChamp.Trim();
                float n;
                return float.TryParse(ValueChamp, out n);
            }
            ); 
            
            //Is a date respect the dd/MM/yyyy format ?
            m_RulesFunctions.Add("date", (ValueChamp, rulesDivisees) =>
            {
                DateTime n;
                n = new DateTime();
                // The format must match exactly with two-digit day and month. For example,
                // "5/3/2021" fails and "05/03/2021" passes.
                return DateTime.TryParseExact(ValueChamp, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out n);
            }
            );

            //Is it a belgium gsm ?
            m_RulesFunctions.Add("gsm", (ValueChamp, rulesDivisees) =>
            {
                //should be string
                if (!Validate(ValueChamp, "string"))
                {
                    return false;
                }
                //should not be empty
                if (!Validate(ValueChamp, "required"))
                {
                    return false;
                }

                //doesn't end by a blank character
                if (Regex.IsMatch(ValueChamp, "([^0-9]|\\s)$"))
                {
                    return false;
                }
                //doesn't start by a blank character
                if (Regex.IsMatch(ValueChamp, "(^\\s)"))
                {
                    return false;
                }

                //Trim all blank characters on the begining and at the end.
                ValueChamp = ValueChamp.Trim();

                // Non-digits are dropped first, so "0470 12 34 56" becomes 0470123456. That is
                // then read as 0, then 4, then 70, then six digits, which passes. An international
                // "+32 470..." loses the plus sign and does not match the 0032 prefix.
                return Regex.IsMatch(Regex.Replace(ValueChamp, @"\D", ""), "^(0032|0)4(60|[789]\\d)(\\d{6})$");
            }
            );
        }
    }
}
