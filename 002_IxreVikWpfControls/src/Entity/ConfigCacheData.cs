/*
 * Holds string key-value pairs in a dictionary created empty with each instance.
 */
using System.Collections.Generic;

namespace IxreVik.WpfControls.Entity;

public class ConfigCacheData
{
	public Dictionary<string, string> Dict { get; set; } = new();
}
