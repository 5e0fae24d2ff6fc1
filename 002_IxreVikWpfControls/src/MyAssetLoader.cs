/*
 * Opens application assets by URI and keeps one open Stream per path string, plus a helper that
 * decodes a stream into a Bitmap.
 */
using Avalonia;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using System;
using System.Collections.Concurrent;
using System.IO;

namespace IxreVik.WpfControls;

public class MyAssetLoader
{
    static ConcurrentDictionary<string, Stream> DictAssetStreamWithCache = new ConcurrentDictionary<string, Stream>();
    /// <summary>
    /// Every call for a path returns the same shared Stream rewound to position 0, so callers must
    /// not dispose it or keep reading it across calls.
    /// </summary>
    public static Stream GetAssetStreamWithCache(string path)
    {
        if (!DictAssetStreamWithCache.ContainsKey(path))
        {
            Stream stream = AssetLoader.Open(new Uri(path));
            DictAssetStreamWithCache[path] = stream;
        }
        var cached = DictAssetStreamWithCache[path];
        cached.Seek(0, SeekOrigin.Begin);
        return cached;
    }

    public static Bitmap GetBitmapImage(Stream stream)
    {
        return new Bitmap(stream);
    }
}
