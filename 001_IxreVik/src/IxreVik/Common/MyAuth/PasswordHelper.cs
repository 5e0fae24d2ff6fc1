/*
 * Hashes a password together with a per-user salt. To check a password, it rehashes the entered
 * text with the stored salt and compares the Base64 strings. Callers store both the hash and the
 * salt from GetNewRandomSalt.
 */
using System.Security.Cryptography;
using System.Text;
using System;

namespace IxreVik.Common.MyAuth
{
    /// <summary>
    /// 密码问题很敏感, 新建个类放着.
    /// </summary>
    public static class PasswordHelper
    {
        static SHA1 hash = SHA1.Create();

        /// <summary>
        ///  检查密码
        /// </summary>
        /// <param name="uiPassword">界面输入密码</param>
        /// <param name="hashedPassword">数据中保存的加密密码的hashed值</param>
        /// <param name="dbsalt">数据中保存的salt(盐)值</param>
        /// <returns></returns>
        public static bool CheckPassword(string uiPassword, string hashedPassword, string dbsalt)
        {
            var inputHashedPassword = PasswordHelper.HashPassword(uiPassword, dbsalt);
            if (inputHashedPassword == hashedPassword)
                return true;

            return false;
        }

        public static string HashPassword(string uiPassword, string salt)
        {
            // The salt is appended after the password. The combined text is UTF-8 encoded and
            // hashed with SHA1, and the 20-byte result becomes a 28-character Base64 string.
            string saltAndPwd = uiPassword + salt;
            byte[] hashbytes;
            // All callers share one SHA1 instance, and a HashAlgorithm instance cannot compute
            // several hashes at once, so the lock lets one call through at a time.
            lock (hash)
            {
                hashbytes = hash.ComputeHash(Encoding.UTF8.GetBytes(saltAndPwd)); //计算加盐密码的hash 值，
            }
            var hashedPassword = Convert.ToBase64String(hashbytes);
            return hashedPassword;
        }

        public static string GetNewRandomSalt()
        {
            // Returns a new GUID in its default 36-character hyphenated form.
            return Guid.NewGuid().ToString();
        }
    }
}
