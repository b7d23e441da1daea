using System.Collections.Generic;
using System.Linq;
using KAV;
using ResHelpers;

namespace Solrenor.Config
{
    /// <summary>
    /// The clock's password and lockout policy (system.security_policy.*), read from and written
    /// to a config, and the check of a new password against it.
    /// </summary>
    public class PasswordPolicy
    {
        internal const string Count = "system.security_policy.password.count";
        internal const string MinLength = "system.security_policy.password.min_length";
        internal const string MaxLength = "system.security_policy.password.max_length";
        internal const string NOfFourKey = "system.security_policy.password.n_of_four";
        internal const string NoUsername = "system.security_policy.password.no_username";
        internal const string LockoutAttempts = "system.security_policy.password.max_login_attempts";
        internal const string LockoutPeriodKey = "system.security_policy.password.lockout_period";

        /// <summary>
        /// Policy fields.
        /// </summary>
        public static class F
        {
            public static IEnumerable<string> all()
            {
                return new[] { Count, MinLength, MaxLength, NOfFourKey, NoUsername, LockoutAttempts, LockoutPeriodKey };
            }
        }

        private readonly KavSet config;

        public PasswordPolicy(KavSet config)
        {
            this.config = config;
        }

        int get(string key, int empty)
        {
            KavElement e;
            return config.TryGetValue(key, out e) && e.IsSet() ? e.Int32 : empty;
        }

        /// <summary>
        /// 1: one password for authentication and privacy; 2: a privacy password of its own.
        /// </summary>
        public int PasswordCount
        {
            get { return get(Count, 1); }
            set { config.Set(Count, (uint)value); }
        }

        public int MinimumLength
        {
            get { return get(MinLength, 8); }
            set { config.Set(MinLength, (uint)value); }
        }

        /// <summary>
        /// How many of the four kinds of character (lower case, upper case, digit, other) a
        /// password must have.
        /// </summary>
        public int NOfFour
        {
            get { return get(NOfFourKey, 1); }
            set { config.Set(NOfFourKey, (uint)value); }
        }

        public bool CantContainUsername
        {
            get { return get(NoUsername, 0) != 0; }
            set { config.Set(NoUsername, value); }
        }

        /// <summary>
        /// Failed logins before the account is locked; 0 never locks.
        /// </summary>
        public int MaxLoginAttempts
        {
            get { return get(LockoutAttempts, 0); }
            set { config.Set(LockoutAttempts, (uint)value); }
        }

        /// <summary>
        /// In seconds.
        /// </summary>
        public int LockoutPeriod
        {
            get { return get(LockoutPeriodKey, 0); }
            set { config.Set(LockoutPeriodKey, (uint)value); }
        }

        /// <summary>
        /// Why the policy refuses password for the user, or null when it accepts it.
        /// </summary>
        public string Check(string password, string username)
        {
            if (password.Length < MinimumLength)
                return string.Format(R.S("window.password_change.policy.too_short", "The password needs at least {0} characters"), MinimumLength);
            int max = get(MaxLength, 0);
            if (max > 0 && password.Length > max)
                return string.Format(R.S("window.password_change.policy.too_long", "The password can have at most {0} characters"), max);
            int kinds = (password.Any(char.IsLower) ? 1 : 0) + (password.Any(char.IsUpper) ? 1 : 0)
                + (password.Any(char.IsDigit) ? 1 : 0) + (password.Any(c => !char.IsLetterOrDigit(c)) ? 1 : 0);
            if (kinds < NOfFour)
                return string.Format(R.S("window.password_change.policy.kinds", "The password needs {0} of: lower case, upper case, digits, other characters"), NOfFour);
            if (CantContainUsername && !string.IsNullOrEmpty(username) && password.ToLowerInvariant().Contains(username.ToLowerInvariant()))
                return R.S("window.password_change.policy.username", "The password must not contain the user name");
            return null;
        }
    }
}
