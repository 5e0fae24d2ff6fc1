/*
 * Exercises Reflector: property access by name, by expression and through compiled delegates,
 * shallow copies between a base and a derived type, reading a PE file's header timestamp, stack
 * trace text, and DeepCopy of an object graph. The nested types are fixtures: Piece hides a
 * private field behind a read-only property, Rook derives from Piece, Node can hold a cycle,
 * shared references and arrays, and HashesItsKey throws from GetHashCode while Key is null.
 */
using System.Diagnostics;
using System.Reflection;
using IxreVik.Common;
using Xunit;

namespace IxreVik.Tests;

public class ReflectorTests
{
    public class Piece
    {
        /// <summary>
        /// Reachable only through SetSecret, this private base field shows whether copies include
        /// non-public inherited fields.
        /// </summary>
        private string _secret = "base secret";
        public string Name { get; set; } = "";
        public int Rank { get; set; }
        public string Secret => _secret;
        public void SetSecret(string value) => _secret = value;
    }

    public class Rook : Piece
    {
        public bool Moved;
    }

    public class Node
    {
        public string Label = "";
        public Node? Next;
        public Piece? Shared1;
        public Piece? Shared2;
        public object[,]? Grid;
        public int[]? Numbers;
    }

    public class HashesItsKey
    {
        public string? Key;
        /// <summary>
        /// Throws while Key is null, so any copier that hashed the object itself would fail.
        /// </summary>
        public override int GetHashCode() => Key!.GetHashCode();
    }

    [Fact]
    public void Properties_ByNameByExpressionAndCompiled()
    {
        var piece = new Piece { Name = "rook", Rank = 5 };
        Assert.Equal("rook", piece.GetPropertyValue("Name"));
        // An unknown property name gives null instead of throwing.
        Assert.Null(piece.GetPropertyValue("Missing"));
        Assert.Equal(typeof(int), piece.GetPropertyType("Rank"));
        piece.SetPropertyValue("Name", "horse");
        Assert.Equal("horse", piece.Name);

        // The expression form returns true only when the value changed: setting 6 twice gives
        // true, then false.
        Assert.True(piece.SetPropertyValue(p => p.Rank, 6));
        Assert.False(piece.SetPropertyValue(p => p.Rank, 6));
        Assert.True(piece.SetPropertyValue(p => p.Name, "cannon"));
        Assert.Equal(("cannon", 6), (piece.Name, piece.Rank));
        Assert.Equal("Rank", piece.SelectProperty(p => p.Rank).Name);

        // Compiled getters and setters can be built from a property name or from a PropertyInfo;
        // both forms are used here.
        var getter = Reflector.CompiledPropGetter<Piece>("Rank");
        var setter = Reflector.CompiledPropSetter<Piece>(typeof(Piece).GetProperty("Name")!);
        setter(piece, "pawn");
        Assert.Equal((6, "pawn"), (getter(piece), piece.Name));
        Assert.Equal("pawn", Reflector.CompiledPropGetter<Piece>(typeof(Piece).GetProperty("Name")!)(piece));
        Reflector.CompiledPropSetter<Piece>("Rank")(piece, 1);
        Assert.Equal(1, piece.Rank);
    }

    [Fact]
    public void ShallowCopies_CopyEveryFieldIncludingTheBasesPrivateOnes()
    {
        var piece = new Piece { Name = "rook", Rank = 5 };
        piece.SetSecret("hidden");
        var rook = new Rook();
        // Copying from Piece into Rook fills the members Piece declares, including the private
        // _secret.
        Reflector.ShallowCopyFormBaseOrSourceObject(piece, rook);
        Assert.Equal(("rook", 5, "hidden"), (rook.Name, rook.Rank, rook.Secret));

        var back = new Piece();
        rook.Moved = true;
        // Copying from Rook into a plain Piece carries over the fields Piece has, public and
        // private.
        Reflector.ShallowCopyFormSubOrSourceObject(rook, back);
        Assert.Equal(("rook", "hidden"), (back.Name, back.Secret));

        // Matched by field name only when the two are not father and son.
        var other = new Rook();
        Reflector.ShallowCopyFormSubOrSourceObject(new Piece { Name = "knight" }, other, false);
        Assert.Equal("knight", other.Name);
    }

    [Fact]
    public void PeTime_ReadsTheHeaderStamp_AndRefusesWhatIsNoPeFile()
    {
        // The core library's file serves as a real PE image.
        var path = typeof(object).Assembly.Location;
        var local = Reflector.GetPeTimeByLocalTime(path);
        var beijing = Reflector.GetPeTimeByBeijingTime(path);
        // Beijing time minus local time equals eight hours minus the local UTC offset at that
        // instant; on a UTC+1 host the difference is seven hours.
        Assert.Equal(TimeSpan.FromHours(8) - TimeZoneInfo.Local.GetUtcOffset(local), beijing - local);

        var notPe = Path.GetTempFileName();
        try
        {
            // A 64-byte file with only its first two bytes set is rejected, and the exact
            // exception message is checked.
            File.WriteAllBytes(notPe, new byte[] { 0x4D, 0x5A }.Concat(new byte[62]).ToArray());
            Assert.Equal("非法的PE文件", Assert.ThrowsAny<Exception>(() => Reflector.GetPeTimeByLocalTime(notPe)).Message);
        }
        finally
        {
            File.Delete(notPe);
        }
    }

    [Fact]
    public void StackTraceInfo_ListsTheCallingMethod()
    {
        // With file information turned on, the text holds the full method name and a "file line:"
        // fragment.
        var text = Reflector.GetStackTraceInfo(new StackTrace(true), true);
        Assert.Contains($"{typeof(ReflectorTests).FullName}.{nameof(StackTraceInfo_ListsTheCallingMethod)}", text);
        Assert.Contains("ReflectorTests.cs line:", text);
    }

    [Fact]
    public void DeepCopy_CopiesTheGraph_SharedReferencesAndCyclesOnce()
    {
        var shared = new Piece { Name = "shared" };
        shared.SetSecret("base field");
        var node = new Node
        {
            Label = "a",
            Shared1 = shared,
            Shared2 = shared,
            Grid = new object[,] { { new Piece { Name = "g00" }, "text" }, { 3, shared } },
            Numbers = new[] { 1, 2, 3 },
        };
        // The self-reference makes a cycle that the copy must point back at the copy itself.
        node.Next = node;

        var copy = Reflector.DeepCopy(node);
        Assert.NotSame(node, copy);
        Assert.Same(copy, copy.Next);
        Assert.NotSame(shared, copy.Shared1);
        // An object reached several times is copied once, so both fields and the grid cell share
        // one new Piece.
        Assert.Same(copy.Shared1, copy.Shared2);
        Assert.Equal(("shared", "base field"), (copy.Shared1!.Name, copy.Shared1.Secret));
        // Strings keep the same instance rather than being cloned.
        Assert.Same(node.Label, copy.Label);

        Assert.NotSame(node.Grid, copy.Grid);
        // Multidimensional arrays are copied cell by cell, deep-copying reference elements and
        // keeping boxed numbers and strings equal.
        Assert.NotSame(node.Grid![0, 0], copy.Grid![0, 0]);
        Assert.Equal("g00", ((Piece)copy.Grid[0, 0]).Name);
        Assert.Equal(("text", 3), (copy.Grid[0, 1], copy.Grid[1, 0]));
        Assert.Same(copy.Shared1, copy.Grid[1, 1]);
        Assert.NotSame(node.Numbers, copy.Numbers);
        Assert.Equal(node.Numbers, copy.Numbers);

        copy.Shared1.Name = "changed";
        Assert.Equal("shared", shared.Name);
        // The map of copied objects hashes by reference, never through the object's own GetHashCode.
        Assert.Null(Reflector.DeepCopy(new HashesItsKey()).Key);
        // Null input gives null back.
        Assert.Null(Reflector.DeepCopy<Node?>(null));
    }
}
