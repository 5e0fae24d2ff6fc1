/*
 * Checks the public string resources: a few spot values, that every public static string property
 * returns non-empty text, that ResourcesOther passes through to Resources, and that the test
 * assembly carries a readable ReleaseTimeAttribute.
 */
using System.Reflection;
using IxreVik.Game.Chess.Language;
using PCM2.Public;
using Xunit;

namespace IxreVik.Tests;

public class PublicResourcesTests
{
    [Fact]
    public void EveryResourceGetter_ReturnsItsString()
    {
        Assert.Equal("Black side win", Resources.BlackSideWin);
        Assert.Equal("Black turn", Resources.black_turn);
        var getters = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)).ToList();
        // The count is fixed at 520, so adding or removing a resource string means updating it;
        // each failing property's name is passed as the assertion message.
        Assert.Equal(520, getters.Count);
        Assert.All(getters, p => Assert.False(string.IsNullOrEmpty((string?)p.GetValue(null)), p.Name));
    }

    [Fact]
    public void ResourcesOther_PassesOnToResources()
    {
        Assert.Equal(Resources.QualerelChess, ResourcesOther.ProductDisplayName);
        Assert.Equal("Qualerel chess", ResourcesOther.ProductDisplayName);
        Assert.Equal("PC use red", ResourcesOther.PCUseWhiteRed);
    }

    [Fact]
    public void ReleaseTimeAttribute_IsReadBackFromTheAssembly()
    {
        var attribute = typeof(PublicResourcesTests).Assembly.GetCustomAttribute<ReleaseTimeAttribute>();
        Assert.Equal(new DateTime(2026, 12, 14, 8, 30, 0), attribute!.ReleaseDate);
    }
}
