/*
 * Keeps an in-memory map from token key to AccessToken. Optional callbacks load tokens at startup,
 * persist a changed token and purge expired tokens from storage. Login issues a key, ValidateUser
 * checks it and slides its expiry forward, and Logout or LogoutByUserName expire it and drop it.
 * Every access to the map locks the dictionary itself, and Monitor reentrancy lets Login call
 * RemoveExpiredItems while it already holds that lock. A separate one-time-key map returns each
 * stored value once and then forgets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

namespace IxreVik.Common.MyAuth
{
    /// <summary>
    /// 使用者须知: 
    /// 仅保存了 key -> 用户名，登录时间，使用者需要自己保存 key 和用户密码的对应关系。key 更换的时候让使用者注意替换。
    /// 这样，用户名(id) + 密码 -> key 可在上层搞一个 HashMap，相对安全
    /// 另外 key 可定期更换，给 key 直接增加一个 expire 属性，超时后作废，用户需要 Relogin，再向之前的 HashMap 中加入新的 key（map 中可以不移除老 key）
    /// </summary>
    public sealed class AccessTokenManager
    {
        #region Private Field
        /// <summary>
        /// All three callbacks are optional. A null callback makes the matching private method do
        /// nothing, or return an empty list for loading.
        /// </summary>
        Func<List<AccessToken>>? LoadFromDbAction;
        Action<AccessToken>? SaveToDbAction;
        Action? ClearExpiredAction;

        #endregion

        #region Private   Field

        private readonly Dictionary<string, AccessToken> ApiTokenDictionary = new Dictionary<string, AccessToken>();
        private readonly Dictionary<string, string> OneTimeKeyDictionary = new Dictionary<string, string>();

        #endregion

        #region Construction

        public AccessTokenManager(Func<List<AccessToken>>? loadFromDbAction = null, Action<AccessToken>? saveToDbAction = null, Action? clearExpiredAction = null)
        {
            this.LoadFromDbAction = loadFromDbAction;
            this.SaveToDbAction = saveToDbAction;
            this.ClearExpiredAction = clearExpiredAction;

            // ClearExpired only invokes the callback and does not filter this list. Tokens that
            // were loaded already expired still enter the map until RemoveExpiredItems or
            // ValidateUser drops them. Add throws on a duplicate or null Key.
            var list = this.LoadFromDb();
            this.ClearExpired();

            lock(ApiTokenDictionary) {
                foreach(var item in list)
                {
                    ApiTokenDictionary.Add(item.Key!, item);
                }
            }
        }

        #endregion

        #region Private Methods

        List<AccessToken> LoadFromDb()
        {
            if (LoadFromDbAction != null)
                return LoadFromDbAction.Invoke();

            return new List<AccessToken>();
        }

        void SaveToDb(AccessToken accessToken)
        {
            SaveToDbAction?.Invoke(accessToken);
        }

        void ClearExpired()
        {
            ClearExpiredAction?.Invoke();
        }

        #endregion

        #region Methods
        /// <summary>
        ///  生成一个用于保证权限的 guid (返回值Key需要被外面保存)
        /// </summary>
        /// <param name="user">用户名</param>
        /// <param name="category">类别</param>
        /// <param name="expireTime">过期时间 = DateTime.Now.AddHours(timeToExpireHour)，过期时间内需要循环和 Web 或 服务器通信，否则 key 失效。</param>
        /// <returns></returns>
        public string Login(string user, string? category = null, DateTime? expireTime = null)
        {
            // User names are stored trimmed and lower-cased, so " Bob" and "bob" are the same
            // user. LogoutByUserName normalizes its argument the same way.
            user = user.Trim().ToLower();

            lock (ApiTokenDictionary)
            {
                // Every login first purges expired tokens from the map.
                RemoveExpiredItems(); //善用过期自动切换key

                var accessToken = new AccessToken()
                {
                    Category = category,
                    UserName = user,
                    Key = Guid.NewGuid().ToString("N"),

                    CreatedTime = DateTime.Now
                };
                ApiTokenDictionary.Add(accessToken.Key, accessToken);

                if (expireTime != null)
                {
                    accessToken.ExpireTime = expireTime.Value;
                    // The step is taken from the requested expiry. For a time 10 hours ahead the
                    // step is 10, while 30 minutes ahead rounds to 0 and the property raises it to
                    // 2. ValidateUser later renews by this step.
                    accessToken.ExpireTimeHourStep = (int)Math.Round((accessToken.ExpireTime - DateTime.Now).TotalHours);
                }
                else
                {
                    // With no expiry given, the default step of 2 hours applies.
                    accessToken.ExpireTime = DateTime.Now.AddHours(accessToken.ExpireTimeHourStep);  //默认过期时间 (超过ExpireTimeHourStep小时无通讯则自动失效) 
                }

                // The save callback runs while the dictionary lock is held.
                SaveToDb(accessToken);
                return accessToken.Key;
            }
        }

        void RemoveExpiredItems()
        {
            lock (ApiTokenDictionary)
            {
                // Iterating a ToList snapshot of the keys lets entries be removed without
                // invalidating the enumerator.
                foreach (var key in ApiTokenDictionary.Keys.ToList())
                {
                    //注销过期的 accessToken
                    if (ApiTokenDictionary[key].ExpireTime < DateTime.Now)
                    {
                        ApiTokenDictionary.Remove(key);
                    }
                }
            }
            // When reached from Login, this call still runs inside Login's lock.
            ClearExpired();
        }

        /// <summary>
        /// 注销登录
        /// </summary>
        /// <param name="key"></param>
        public void Logout(string key)
        {
            lock (ApiTokenDictionary)
            {
                if (ApiTokenDictionary.ContainsKey(key))
                {
                    var accessToken = ApiTokenDictionary[key];
                    // The expiry is moved into the past before saving, so the stored copy reads as
                    // expired when storage is purged.
                    accessToken.ExpireTime = DateTime.Now.AddDays(-1);
                    SaveToDb(accessToken);
                    ApiTokenDictionary.Remove(key);
                }
            }

            ClearExpired();
        }

        /// <summary>
        /// 使用 api 后，需要使用此函数，查用户名
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string? GetUserName(string key)
        {
            lock (ApiTokenDictionary)
            {
                // No expiry check is made here. An unknown key throws KeyNotFoundException from
                // the indexer.
                return ApiTokenDictionary[key].UserName;
            }
        }

        public Dictionary<string, AccessToken> GetApiTokenDictionaryCopy()
        {
            lock (ApiTokenDictionary)
            {
                // Only the dictionary is copied, so the AccessToken objects are the same instances
                // the manager holds.
                return ApiTokenDictionary.ToDictionary(x => x.Key, x => x.Value);
            }
        }

        public void LogoutByUserName(string userName)
        {
            userName = userName.Trim().ToLower();
            // The loop walks a copy because Logout removes entries from the live dictionary. Each
            // Logout call takes the lock separately.
            var copy = GetApiTokenDictionaryCopy();

            foreach (var item in copy)
            {
                if (item.Value.UserName == userName)
                    Logout(item.Key);
            }
        }

        public List<string> GetAllUsers()
        {
            var dic = new Dictionary<string, string?>();
            var copy = GetApiTokenDictionaryCopy();

            foreach (var item in copy)
            {
                // Tokens that are expired but not yet removed are still counted. A null UserName
                // would throw here.
                if (!dic.ContainsKey(item.Value.UserName!))
                    dic.Add(item.Value.UserName!, null);
            }

            return dic.Select(x => x.Key).ToList();
        }

        public bool ValidateUser(string key, string? category = null, DateTime? newExpireTime = null)
        {
            AccessToken? accessToken = null;
            var validateOk = false;

            lock (ApiTokenDictionary)
            {
                if (ApiTokenDictionary.ContainsKey(key))
                {
                    accessToken = ApiTokenDictionary[key];

                    // An expired key is removed on the spot and fails validation.
                    if (accessToken.ExpireTime < DateTime.Now)
                    {
                        ApiTokenDictionary.Remove(key);
                        return false;
                    }

                    // The category must match exactly, and null matches only null. A mismatch
                    // returns false and leaves the expiry untouched.
                    if (accessToken.Category == category)
                    {
                        var newExpire = DateTime.Now.AddHours(accessToken.ExpireTimeHourStep);
                        if (newExpireTime != null)
                            newExpire = newExpireTime.Value;

                        if (newExpire > accessToken.ExpireTime)
                        {
                            // The expiry is written back only if fewer than half the step's hours
                            // remain (integer division, so step 3 gives 1 hour) or the extension
                            // exceeds 24 hours. With step 2 and 1.5 hours left nothing is saved.
                            // With 0.8 hours left the expiry moves to now+2h and SaveToDb runs, so
                            // repeated validations do not save on every call.
                            if (accessToken.ExpireTime - DateTime.Now < TimeSpan.FromHours(accessToken.ExpireTimeHourStep / 2)
                                || newExpire - accessToken.ExpireTime > TimeSpan.FromHours(24))
                            {
                                accessToken.ExpireTime = newExpire;
                                SaveToDb(accessToken);
                            }
                        }
                        validateOk = true;
                    }
                }
            }

            return validateOk;
        }

        public void AddOneTimeKey(string key, string value)
        {
            lock (OneTimeKeyDictionary)
            {
                // Adding a key that is already present throws ArgumentException.
                OneTimeKeyDictionary.Add(key, value);
            }
        }

        public string? GetAuthTokenByOneTimeKey(string key)
        {
            lock (OneTimeKeyDictionary)
            {
                OneTimeKeyDictionary.TryGetValue(key, out string? value);
                // The key is removed whether or not it was found, so a second call with the same
                // key returns null.
                OneTimeKeyDictionary.Remove(key);
                return value;
            }
        }

        #endregion

    }
}
