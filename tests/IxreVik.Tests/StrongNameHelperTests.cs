/*
 * Checks StrongNameHelper against the runtime: a key pair installed in a named container yields a
 * public key whose token matches what AssemblyName computes, a file's token matches
 * AssemblyName.GetAssemblyName, and a missing container or an unsigned file give null.
 */
using System.Reflection;
using System.Security.Cryptography;
using IxreVik.SecurityByBouncyCastle;
using Xunit;

namespace IxreVik.Tests;

public class StrongNameHelperTests
{
    [Fact]
    public void InstalledKeyPair_GivesThePublicKeyAndTokenThatTheRuntimeComputes()
    {
        // A GUID suffix keeps the container name unique; the finally block deletes the container
        // again.
        var container = "IxreVik.Tests." + Guid.NewGuid();
        using var rsa = new RSACryptoServiceProvider(1024);
        Assert.True(StrongNameHelper.StrongNameKeyInstall(container, rsa.ExportCspBlob(true), rsa.ExportCspBlob(true).Length));
        try
        {
            StrongNameHelper.GetPublicKeyFormContainer(container, out var publicKey);
            StrongNameHelper.GetTokenFromPublicKey(publicKey, out var token);

            var name = new AssemblyName();
            name.SetPublicKey(publicKey);
            Assert.Equal(name.GetPublicKeyToken(), token);
            // A 1024-bit key gives a 160-byte public key blob: a 12-byte strong-name header, a
            // 20-byte key blob header and the 128-byte modulus.
            Assert.Equal(12 + 20 + 128, publicKey.Length);
        }
        finally
        {
            Assert.True(StrongNameHelper.StrongNameKeyDelete(container));
        }
    }

    [Fact]
    public void TokenFromAssembly_IsTheAssemblyNamesToken()
    {
        var path = typeof(object).Assembly.Location;
        StrongNameHelper.GetTokenFromAssembly(path, out var token);
        Assert.Equal(AssemblyName.GetAssemblyName(path).GetPublicKeyToken(), token);
    }

    [Fact]
    public void MissingContainerOrUnsignedFile_GiveNothing()
    {
        StrongNameHelper.GetPublicKeyFormContainer("IxreVik.Tests.never-installed", out var publicKey);
        Assert.Null(publicKey);

        // The test assembly is not strong-named.
        StrongNameHelper.GetTokenFromAssembly(typeof(StrongNameHelperTests).Assembly.Location, out var token);
        Assert.Null(token);
    }
}
