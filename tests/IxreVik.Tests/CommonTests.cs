/*
 * xUnit tests that pin down the IxreVik.Common helpers through their public calls. They cover the
 * JSON date format and strict converters, XML config files with related types, and enum
 * description lookups. They also cover expiring caches and call counters, the reference-counted
 * wrapper, the access-token manager, password hashing and a set of small utilities. The types
 * above the test class are fixtures whose shapes the serializers and enum helpers are checked
 * against. Tests that touch the disk work in a fresh temp directory from TestSupport and delete it
 * in finally.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using IxreVik.Common;
using IxreVik.Common.ArrayExtensions;
using IxreVik.Common.MyAuth;
using IxreVik.Common.Test;
using Xunit;

namespace IxreVik.Tests;

/// <summary>
/// Public fields, not properties; the expected JSON lists all three, so the serializer must include
/// fields.
/// </summary>
public class JsonSample
{
    public DateTime When;
    public Dictionary<string, string> Tags = new();
    public string Url = "";
}

/// <summary>
/// Pieces is typed as the base XmlPiece, so XmlRook entries go through the related-type argument of
/// SaveToFile and LoadFromFile.
/// </summary>
public class XmlSettings
{
    public string Name { get; set; } = "";
    public List<XmlPiece> Pieces { get; set; } = new();
}

public class XmlPiece
{
    public int Rank { get; set; }
}

public class XmlRook : XmlPiece
{
    public bool Moved { get; set; }
}

/// <summary>
/// Every member has an EnumMemberDes text and none is 0, so the tests can see 0 come back for a
/// text that matches nothing.
/// </summary>
public enum DescribedByDes
{
    [EnumMemberDes("红方")] Red = 1,
    [EnumMemberDes("黑方")] Black = 2,
}

/// <summary>
/// Only First has a Description; the test shows that members without one are then dropped from the
/// lists.
/// </summary>
public enum DescribedInPart
{
    None,
    [Description("first")] First,
    Second,
}

/// <summary>
/// No member has a description, so the helpers fall back to member names, keyed by the value as a
/// string.
/// </summary>
public enum NotDescribed
{
    Alpha,
    Beta,
}

public class CommonTests
{
    [Fact]
    public void MyJsonSerializer_WritesDatesInItsFormat_AndReadsThemBack()
    {
        // 600 milliseconds are expected as .6, so trailing zeros of the fraction are dropped. The
        // non-ASCII tag and the & in the URL are expected unescaped.
        var sample = new JsonSample { When = new DateTime(2024, 1, 2, 3, 4, 5, 600), Tags = { ["k"] = "中文" }, Url = "http://a/b?c=1&d=2" };
        var json = MyJsonSerializer.Serialize(sample);
        Assert.Equal("{\"When\":\"2024-01-02 03:04:05.6\",\"Tags\":{\"k\":\"中文\"},\"Url\":\"http://a/b?c=1&d=2\"}", json);

        var back = MyJsonSerializer.Deserialize<JsonSample>(json.Replace("}}", "},}"));
        // The whole DateTime is compared, so the written format must keep the milliseconds for the
        // round trip to match.
        Assert.Equal(sample.When, back.When);
        Assert.Equal(sample.Tags, back.Tags);
        Assert.Equal(sample.Url, back.Url);

        // A supplied type info decides the contract; the converters still write the date.
        var renaming = new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { t => { if (t.Type == typeof(JsonSample)) t.Properties.Single(p => p.Name == "Url").Name = "link"; } } } };
        // The modifier renames the Url field to link only for JsonSample. IncludeFields is needed
        // because the sample's members are fields.
        var typeInfo = (JsonTypeInfo<JsonSample>)renaming.GetTypeInfo(typeof(JsonSample));
        var renamed = MyJsonSerializer.Serialize(sample, typeInfo);
        Assert.Equal("{\"When\":\"2024-01-02 03:04:05.6\",\"Tags\":{\"k\":\"中文\"},\"link\":\"http://a/b?c=1&d=2\"}", renamed);
        // The same type info drives reading, so the renamed key maps back to Url.
        Assert.Equal(sample.Url, MyJsonSerializer.Deserialize(renamed, typeInfo).Url);
    }

    [Fact]
    public void JsonConverters_RefuseWhatTheyCannotRead()
    {
        // The refused inputs are a date not in the serializer's format, an array where the tag map
        // is expected, and a number as a tag value.
        Assert.Throws<JsonException>(() => MyJsonSerializer.Deserialize<JsonSample>("{\"When\":\"2024/01/02\"}"));
        Assert.Throws<JsonException>(() => MyJsonSerializer.Deserialize<JsonSample>("{\"Tags\":[]}"));
        Assert.Throws<JsonException>(() => MyJsonSerializer.Deserialize<JsonSample>("{\"Tags\":{\"k\":1}}"));

        // MyJsonConverter takes its date format in the constructor; with yyyyMMdd a date is
        // written as eight digits and read back from them.
        var options = new JsonSerializerOptions { Converters = { new MyJsonConverter("yyyyMMdd") } };
        Assert.Equal("\"20240102\"", JsonSerializer.Serialize(new DateTime(2024, 1, 2), options));
        Assert.Equal(new DateTime(2024, 1, 2), JsonSerializer.Deserialize<DateTime>("\"20240102\"", options));
    }

    [Fact]
    public void XmlConfigFile_SavesAndLoadsWithRelatedTypes_AndConfigFilePathFindsTheFile()
    {
        // Fresh per test so files do not clash; the finally block deletes it with its content even
        // when an assertion fails.
        var dir = TestSupport.NewTempDirectory();
        try
        {
            var path = Path.Combine(dir, "settings.xml");
            // A first save without related types, then an overwrite with XmlRook, so a serializer
            // of each kind gets cached.
            XmlConfigFile<XmlSettings>.SaveToFile(new XmlSettings { Name = "plain" }, path);
            var settings = new XmlSettings { Name = "象棋", Pieces = { new XmlPiece { Rank = 1 }, new XmlRook { Rank = 5, Moved = true } } };
            XmlConfigFile<XmlSettings>.SaveToFile(settings, path, typeof(XmlRook));
            // The file must open with an XML declaration naming utf-8.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", File.ReadAllText(path));

            var back = XmlConfigFile<XmlSettings>.LoadFromFile(path, typeof(XmlRook));
            Assert.Equal("象棋", back.Name);
            // IsType proves that the derived type came back, not just the base XmlPiece.
            Assert.True(Assert.IsType<XmlRook>(back.Pieces[1]).Moved);

            // Two serializers are cached now; a call without related types takes either.
            XmlConfigFile<XmlSettings>.SaveToFile(new XmlSettings { Name = "plain" }, path);
            Assert.Equal("plain", XmlConfigFile<XmlSettings>.LoadFromFile(path).Name);

            // An existing path is returned unchanged, as is an existing relative name. A missing
            // name is joined to the current directory.
            Assert.Equal(path, ConfigFilePath.GetConfigFilePath(path));
            var relative = "IxreVik.Tests.deps.json";
            Assert.Equal(relative, ConfigFilePath.GetConfigFilePath(relative));
            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "missing.xml"), ConfigFilePath.GetConfigFilePath("missing.xml"));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void EnumItem_UsesDescriptionsWhereAnyMemberHasOne_ElseTheNames()
    {
        // Lookups go both ways: value to description and description to value.
        Assert.Equal("黑方", EnumItem.GetEnumItemDescription(DescribedByDes.Black));
        Assert.Equal(DescribedByDes.Red, EnumItem.GetEnumItemValue<DescribedByDes>("红方"));
        // An unknown text and a blank one both give 0, which is no declared member here, rather
        // than throwing.
        Assert.Equal((DescribedByDes)0, EnumItem.GetEnumItemValue<DescribedByDes>("白方"));
        Assert.Equal((DescribedByDes)0, EnumItem.GetEnumItemValue<DescribedByDes>(" "));

        // Once one member is described, the members without a description are left out.
        var list = EnumItem.GetEnumItemsKeyDescriptionList(typeof(DescribedInPart));
        // First is value 1, and the key comes back as a long.
        Assert.Equal((1L, "first"), (list.Single().Key, list.Single().Value));
        // Second has no entry, so its lookup throws instead of falling back to the member name.
        Assert.Throws<KeyNotFoundException>(() => EnumItem.GetEnumItemDescription(DescribedInPart.Second));

        var byName = EnumItem.GetEnumItemsStrKeyDict(typeof(NotDescribed));
        // Keys are the values as strings in declaration order, and each entry's Description is the
        // member name.
        Assert.Equal(new[] { "0", "1" }, byName.Keys);
        Assert.Equal("Beta", byName["1"].Description);
    }

    [Fact]
    public void CachesAndCounters_KeepTheirWindows()
    {
        // A zero lifetime expires at once, so b is gone on the next read; a key that was never set
        // also gives null.
        var cache = new Cache<string, string>();
        cache.Set("a", "1", TimeSpan.FromMinutes(5));
        cache.Set("b", "2", TimeSpan.Zero);
        Assert.Equal("1", cache.Get("a"));
        Assert.Null(cache.Get("b"));
        Assert.Null(cache.Get("c"));

        // The count is taken before the call is recorded, so maxCount 2 allows three calls.
        var counter = new CallCounter(TimeSpan.FromMinutes(1), 10);
        // Select is lazy: the four counter calls happen once, in order, while Assert.Equal
        // enumerates the sequence.
        var allowed = Enumerable.Range(0, 4).Select(_ => { counter.GetCallCount(2, out _, out var needDo); return needDo; });
        Assert.Equal(new[] { true, true, true, false }, allowed);
        // With this counter, a maxCount of 10 throws ArgumentException instead of counting.
        Assert.Throws<ArgumentException>(() => counter.GetCallCount(10, out _, out _));

        // Window of one second; using disposes the tracker at the end of the test.
        using var tracker = new FunctionCallTracker(TimeSpan.FromSeconds(1));
        tracker.RecordFunctionCall();
        tracker.RecordFunctionCall();
        Assert.Equal(2, tracker.GetRecentCallCount());
        // The count falls to zero once both calls are older than the window; the test waits for
        // that instead of sleeping a fixed time.
        TestSupport.WaitUntil(() => tracker.GetRecentCallCount() == 0);

        var created = 0;
        // The factory counts its calls. The first read of x creates the list and later reads
        // return the same one, so created stays 1.
        var dict = new DictionaryWithDefault<string, List<int>>(() => { created++; return new List<int>(); });
        dict["x"].Add(1);
        dict["x"].Add(2);
        Assert.Equal(new[] { 1, 2 }, dict["x"]);
        Assert.Equal(1, created);
        // Without a factory, a missing key gives default(int), which is 0.
        Assert.Equal(0, new DictionaryWithDefault<string, int>()["missing"]);
    }

    /// <summary>
    /// Counts Dispose calls so the tests can see how often the shared object was released.
    /// </summary>
    private sealed class Resource : IDisposable
    {
        public int Disposed;
        public void Dispose() => Disposed++;
    }

    [Fact]
    public void RefCountedWrapper_DisposesTheSharedObjectWithItsLastHolder()
    {
        var resource = new Resource();
        var first = new RefCountedWrapper<Resource>(resource);
        // Clone shares the same object and adds a holder, so disposing the first holder leaves the
        // object alive.
        var second = first.Clone();
        first.Dispose();
        Assert.Equal(0, resource.Disposed);
        Assert.Same(resource, second.Inner);
        second.Dispose();
        Assert.Equal(1, resource.Disposed);

        // Replacing after Dispose does not release the same share again.
        var shared = new Resource();
        var keeper = new RefCountedWrapper<Resource>(shared);
        var released = keeper.Clone();
        released.Dispose();
        // released already gave up its share, so Replace must not lower the count a second time.
        // The same holds when again is replaced by keeper.
        released.Replace(new Resource());
        var again = keeper.Clone();
        again.Dispose();
        again.Replace(keeper);
        // keeper still holds shared, so it is never disposed here.
        Assert.Equal(0, shared.Disposed);

        var holder = new RefCountedWrapper<Resource>(new Resource());
        var replaced = holder.Inner!;
        // Replacing the only holder's object releases the old one, disposing it once.
        holder.Replace(new Resource());
        Assert.Equal(1, replaced.Disposed);
        holder.Clear();
        Assert.True(holder.IsEmpty());
    }

    [Fact]
    public void TestRefCountedWrapper_ReleasesTheObjectOnlyAfterItsLastUse()
    {
        // Capture starts before the sample routines run, so their messages are collected in order.
        var entries = TestSupport.CaptureLog();
        TestRefCountedWrapper.Test1();
        TestRefCountedWrapper.Test1_2();
        TestRefCountedWrapper.Test2();
        var messages = entries.Select(e => e.Message).ToList();
        // Index 102 must be disposed exactly once and before the final all-released message; index
        // 99 must be disposed as well.
        var disposed = messages.IndexOf("-- Dispose MyTestOb, Index=102");
        Assert.True(disposed >= 0 && disposed < messages.IndexOf("--全部释放完毕 1"));
        Assert.Single(messages, "-- Dispose MyTestOb, Index=102");
        Assert.Contains("-- Dispose MyTestOb, Index=99", messages);
        // Each test ends by using the object after its release, which the object reports.
        Assert.Contains("Error Use MyTestOb, Index=99, _disposed==true", messages);
    }

    [Fact]
    public void AccessTokenManager_LogsInValidatesAndLogsOut()
    {
        var saved = new List<AccessToken>();
        // The loader supplies no tokens, and every saved token is appended to the list so the test
        // can inspect it.
        var manager = new AccessTokenManager(() => new List<AccessToken>(), saved.Add);
        // The user name is trimmed and lower-cased. The second argument must match again on
        // validation, as the web and app checks show.
        var key = manager.Login(" Alice ", "web");
        Assert.Equal("alice", manager.GetUserName(key));
        Assert.True(manager.ValidateUser(key, "web"));
        Assert.False(manager.ValidateUser(key, "app"));
        Assert.Equal(new[] { "alice" }, manager.GetAllUsers());

        manager.Logout(key);
        Assert.False(manager.ValidateUser(key, "web"));
        // Logout saves the token with an expire time in the past instead of only dropping it.
        Assert.True(saved.Last().ExpireTime < DateTime.Now);

        // Two logins differing only in case are the same user, and LogoutByUserName ignores case,
        // so no user is left.
        manager.Login("bob");
        manager.Login("BOB");
        manager.LogoutByUserName("Bob");
        Assert.Empty(manager.GetAllUsers());

        // A one-time key yields its token once; the second lookup returns null.
        manager.AddOneTimeKey("once", key);
        Assert.Equal(key, manager.GetAuthTokenByOneTimeKey("once"));
        Assert.Null(manager.GetAuthTokenByOneTimeKey("once"));
    }

    [Fact]
    public void AccessTokenManager_RenewsOnlyInTheLastHalfOfTheStep_AndDropsExpiredTokens()
    {
        var saved = new List<AccessToken>();
        // Loaded already expired, this token is neither valid nor in the dictionary copy.
        var expired = new AccessToken { Key = "old", UserName = "carol", ExpireTime = DateTime.Now.AddMinutes(-1) };
        var manager = new AccessTokenManager(() => new List<AccessToken> { expired }, saved.Add);
        Assert.False(manager.ValidateUser("old"));
        Assert.False(manager.GetApiTokenDictionaryCopy().ContainsKey("old"));

        // A token with two hours left is not renewed; with under an hour left it is.
        var fresh = manager.Login("dave");
        saved.Clear();
        Assert.True(manager.ValidateUser(fresh));
        Assert.Empty(saved);

        // Fifty minutes left is within the last half of the step, so validation renews the token
        // and saves it once, to more than 110 minutes ahead.
        var ending = manager.Login("erin", null, DateTime.Now.AddMinutes(50));
        saved.Clear();
        Assert.True(manager.ValidateUser(ending));
        var renewed = Assert.Single(saved);
        Assert.True(renewed.ExpireTime > DateTime.Now.AddMinutes(110));
    }

    [Fact]
    public void PasswordHelper_ChecksTheSaltedHash()
    {
        var salt = PasswordHelper.GetNewRandomSalt();
        // Two salts differ, so each call draws a new random value.
        Assert.NotEqual(salt, PasswordHelper.GetNewRandomSalt());
        var hashed = PasswordHelper.HashPassword("secret", salt);
        // The expected hash is the Base64 of SHA-1 over the UTF-8 bytes of the password followed
        // by the salt.
        Assert.Equal(Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes("secret" + salt))), hashed);
        Assert.True(PasswordHelper.CheckPassword("secret", hashed, salt));
        Assert.False(PasswordHelper.CheckPassword("secret", hashed, salt + "x"));
    }

    /// <summary>
    /// Returns at most one byte per Read, which forces ForceRead to loop.
    /// </summary>
    private sealed class TrickleStream : MemoryStream
    {
        public TrickleStream(byte[] data) : base(data) { }
        public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
    }

    [Fact]
    public void SmallHelpers_DoWhatTheirNamesSay()
    {
        // 172.16 to 172.31 count as inner but 172.32 does not, and loopback counts as inner. IPv6
        // text and host names are never inner IPv4.
        Assert.True(IPHelper.IsInnerIPV4("10.1.2.3"));
        Assert.True(IPHelper.IsInnerIPV4("172.31.255.255"));
        Assert.False(IPHelper.IsInnerIPV4("172.32.0.1"));
        Assert.True(IPHelper.IsInnerIPV4("192.168.0.1"));
        Assert.True(IPHelper.IsInnerIPV4("127.0.0.1"));
        Assert.False(IPHelper.IsInnerIPV4("8.8.8.8"));
        Assert.False(IPHelper.IsInnerIPV4("::1"));
        Assert.False(IPHelper.IsInnerIPV4("www.example.co.uk"));

        // The bytes are chosen so the normal Base64 text consists only of characters the
        // compatible form replaces; converting back restores it exactly.
        var base64 = Convert.ToBase64String(new byte[] { 0xFB, 0xFF, 0xFE });
        Assert.Equal("!--!", Base64.ToMoreCompatibleBase64(base64));
        Assert.Equal(base64, Base64.ToNormalBase64(Base64.ToMoreCompatibleBase64(base64)));

        // UTC midnight is 08:00 in Beijing time, an eight-hour offset. A local time gives the same
        // result as its UTC equivalent.
        Assert.Equal(new DateTime(2024, 1, 1, 8, 0, 0), BeiJingTime.ToBeiJingTime(new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
        var local = new DateTime(2024, 1, 1, 8, 0, 0, DateTimeKind.Local);
        Assert.Equal(BeiJingTime.ToBeiJingTime(local.ToUniversalTime()), BeiJingTime.ToBeiJingTime(local));
        Assert.True((BeiJingTime.Now - DateTime.UtcNow.AddHours(8)).Duration() < TimeSpan.FromMinutes(1));

        var buffer = new byte[8];
        // Five bytes are read into the buffer from offset 2 over one-byte reads; the sixth source
        // byte is left unread.
        Assert.Equal(5, StreamHelper.ForceRead(new TrickleStream(new byte[] { 1, 2, 3, 4, 5, 6 }), buffer, 2, 5));
        Assert.Equal(new byte[] { 0, 0, 1, 2, 3, 4, 5, 0 }, buffer);
        // With only two bytes available, ForceRead stops at end of stream and returns 2 instead of
        // throwing.
        Assert.Equal(2, StreamHelper.ForceRead(new TrickleStream(new byte[] { 7, 8 }), buffer, 0, 5));

        // An unmanaged UTF-8 copy, freed in finally even if the assert fails. A zero pointer gives
        // null.
        var text = Marshal.StringToCoTaskMemUTF8("中文 text");
        try
        {
            Assert.Equal("中文 text", InvokeHelper.PtrToString(text, Encoding.UTF8));
        }
        finally
        {
            Marshal.FreeCoTaskMem(text);
        }
        Assert.Null(InvokeHelper.PtrToString(IntPtr.Zero, Encoding.UTF8));

        var visited = new List<string>();
        // ForEach visits every index of a multi-dimensional array with the first dimension
        // changing fastest; an empty array triggers no call.
        new int[2, 3].ForEach((array, index) => visited.Add(string.Join(",", index)));
        Assert.Equal(new[] { "0,0", "1,0", "0,1", "1,1", "0,2", "1,2" }, visited);
        new int[0].ForEach((_, _) => visited.Add("none"));
        Assert.Equal(6, visited.Count);

        var error = new BrException("failed", new IOException()) { Code = "E42" };
        Assert.Equal(("failed", "E42"), (error.Message, error.Code));
        // GetWindowsVersion hands back the Environment.OSVersion instance itself.
        Assert.Same(Environment.OSVersion, WindowsVersion.GetWindowsVersion());

        var dir = TestSupport.NewTempDirectory();
        try
        {
            // Writes an Internet-shortcut .url text file named after the first argument, with the
            // target path as a file URL and as the icon.
            CommonHelper.CreateExeShortcut("Chess", "/opt/chess/chess.exe", dir);
            Assert.Equal(new[] { "[InternetShortcut]", "URL=file:////opt/chess/chess.exe", "IconIndex=0", "IconFile=/opt/chess/chess.exe" },
                File.ReadAllLines(Path.Combine(dir, "Chess.url")));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
