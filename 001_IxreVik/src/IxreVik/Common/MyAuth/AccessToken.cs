/*
 * Record of one issued login token: key, owner, category, creation and expiry times, and the
 * renewal step in hours that AccessTokenManager uses to push the expiry forward.
 */
using System;

namespace IxreVik.Common.MyAuth
{
    public class AccessToken
    {
        public virtual string? Key { get; set; }

        /// <summary>
        /// nullable
        /// </summary>
        public virtual string? Category { get; set; }

        /// <summary>
        /// nullable
        /// </summary>
        public virtual string? UserName { get; set; }

        public virtual DateTime CreatedTime { get; set; }

        public virtual DateTime ExpireTime { get; set; }

        int expireTimeHourStep = 2;
        /// <summary>
        /// Clamped to at least 2 in both the setter and the getter, so 0 or a negative value reads
        /// back as 2.
        /// </summary>
        public virtual int ExpireTimeHourStep {
            get
            {
                if (expireTimeHourStep < 2) expireTimeHourStep = 2;
                return expireTimeHourStep;
            }
            set
            {
                expireTimeHourStep = value;
                if (expireTimeHourStep < 2) expireTimeHourStep = 2;
            }
        }

        public virtual int DbVersion { get; set; }
    }
}
