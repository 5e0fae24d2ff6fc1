/*
 * Command-line demo that inspects the file named by its first argument. It sets up console logging
 * at Information level and prints the file's detected encoding and BOM flag, its first 16 bytes in
 * hex, the strong-name token of the core library, two resource strings and this assembly's release
 * date. It returns 1 with a usage line when no argument is given, else 0.
 */
using System.Reflection;
using IxreVik;
using IxreVik.Game.Chess.Language;
using IxreVik.Security;
using IxreVik.SecurityByBouncyCastle;
using Microsoft.Extensions.Logging;
using PCM2.Public;
using TorteRa;

[assembly: ReleaseTime("2026-12-14")]

if (args.Length < 1)
{
    Console.WriteLine("usage: dotnet run --project examples/LibrariesExample -- <file>");
    return 1;
}

MyLogConfiger.ConfigConsole(LogLevel.Information);
var log = MyLogManager.GetLogger("LibrariesExample");
log.Info("Looking at " + args[0]);

var encoding = EncodingHelper.GetFileEncoding(args[0], out var hasBOM);
Console.WriteLine($"encoding: {encoding?.WebName ?? "unknown"} (hasBOM={hasBOM})");

var head = File.ReadAllBytes(args[0]).Take(16).ToArray();
Console.WriteLine("first bytes: " + BytesHelper.ToHex(head, 1));

StrongNameHelper.GetTokenFromAssembly(typeof(object).Assembly.Location, out var token);
Console.WriteLine("token of " + typeof(object).Assembly.GetName().Name + ": " + (token == null ? "none" : BytesHelper.ToHex(token)));

Console.WriteLine("product: " + ResourcesOther.ProductDisplayName + "; " + Resources.BlackSideWin);
// The ! holds because the ReleaseTime attribute is declared at the top of this file.
Console.WriteLine("released: " + Assembly.GetExecutingAssembly().GetCustomAttribute<ReleaseTimeAttribute>()!.ReleaseDate.ToString("yyyy-MM-dd"));
return 0;
