/*
 * Exposes the unmanaged strong-name functions of mscoree.dll through P/Invoke and wraps three of
 * them so callers get managed byte arrays. Each wrapper calls a native function that returns a
 * pointer and a length. When the length is positive, it copies that many bytes into a new array
 * and then passes the pointer to StrongNameFreeBuffer. When the reported length is zero or less,
 * the out array stays null and nothing is freed. The wrappers share no state, so they can be
 * called in any order.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace IxreVik.SecurityByBouncyCastle
{
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public static class StrongNameHelper
    {
        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern bool StrongNameKeyDelete(string wszKeyContainer);

        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern bool StrongNameKeyInstall([MarshalAs(UnmanagedType.LPWStr)] string wszKeyContainer, [MarshalAs(UnmanagedType.LPArray)] byte[] pbKeyBlob, int cbKeyBlob);

        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern bool StrongNameSignatureGeneration(string wszFilePath, string wszKeyContainer, IntPtr pbKeyBlob, int cbKeyBlob, int ppbSignatureBlob, int pcbSignatureBlob);

        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern uint StrongNameErrorInfo();

        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern bool StrongNameTokenFromPublicKey([MarshalAs(UnmanagedType.LPArray)] byte[] pbPublicKeyBlob, int cbPublicKeyBlob, out IntPtr ppbStrongNameToken, out int pcbStrongNameToken);

        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern void StrongNameFreeBuffer(IntPtr pbMemory);


        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern bool StrongNameGetBlob([MarshalAs(UnmanagedType.LPWStr)] string wszFilePath, out IntPtr pbBlob,
                                                    ref int pcbBlob);

        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern bool StrongNameTokenFromAssembly([MarshalAs(UnmanagedType.LPWStr)] string filePath, out IntPtr strongNameToken, out int strongNameTokenLength);

        [DllImport("mscoree.dll", CharSet = CharSet.Auto)]
        public static extern bool StrongNameGetPublicKey([MarshalAs(UnmanagedType.LPWStr)] string keyContainer, [MarshalAs(UnmanagedType.LPArray)] byte[] keyBlob, int keyBlobLength, out IntPtr publicKeyBlob, out int publicKeyBlobLength);

        /// <summary>
        /// Derives the strong-name token for a raw public key blob. The native buffer is released
        /// only after Marshal.Copy has taken its bytes, so swapping the last two steps would read
        /// freed memory.
        /// </summary>
        public static void GetTokenFromPublicKey(byte[] arraypublicKey, out byte[] arrayToken)
        {
            arrayToken = null;
            int tokenLength;

            IntPtr ppbToken = IntPtr.Zero;
            // arraypublicKey must not be null here, since its Length is read before the native
            // call is made.
            bool fRslt = StrongNameTokenFromPublicKey(arraypublicKey, arraypublicKey.Length, out ppbToken, out tokenLength);
            if (tokenLength > 0)
            {
                arrayToken = new byte[tokenLength];
                Marshal.Copy(ppbToken, arrayToken, 0, tokenLength);
                StrongNameFreeBuffer(ppbToken);
            }
        }

        /// <summary>
        /// Reads the public key from a named key container into a managed array, leaving it null if
        /// the native call reports no bytes.
        /// </summary>
        public static void GetPublicKeyFormContainer(string snContainerName, out byte[] arraypublicKey)
        {
            arraypublicKey = null;

            int publicKeyLength;
            IntPtr ppbKeyBlob = IntPtr.Zero;
            // Passing a null key blob with length zero makes the native call take the key pair
            // from the named container rather than from memory.
            bool fRslt = StrongNameGetPublicKey(snContainerName, null, 0, out ppbKeyBlob, out publicKeyLength);
            if (publicKeyLength > 0)
            {
                arraypublicKey = new byte[publicKeyLength];
                Marshal.Copy(ppbKeyBlob, arraypublicKey, 0, publicKeyLength);
                StrongNameFreeBuffer(ppbKeyBlob);
            }
        }

        /// <summary>
        /// Computes the token from the public key embedded in the assembly file at filePath, using
        /// the same copy-then-free steps as the other two helpers.
        /// </summary>
        public static void GetTokenFromAssembly(string filePath, out byte[] arrayToken)
        {
            arrayToken = null;
            int tokenLength;
            IntPtr ppbToken = IntPtr.Zero;
            bool fRslt = StrongNameTokenFromAssembly(filePath, out ppbToken, out tokenLength);
            if (tokenLength > 0)
            {
                arrayToken = new byte[tokenLength];
                Marshal.Copy(ppbToken, arrayToken, 0, tokenLength);
                StrongNameFreeBuffer(ppbToken);
            }
        }

    }
}
