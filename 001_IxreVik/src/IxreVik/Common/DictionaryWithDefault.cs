/*
 * The indexer is hidden with one that builds a default for a missing key, stores it and returns
 * it. It applies only when the object is used through this type; through a Dictionary or
 * IDictionary reference, the base indexer still throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace IxreVik.Common
{
    /// <summary>
    /// 当访问一个不存在的key时,返回默认值
    /// 参考资料:
    /// https://stackoverflow.com/questions/25285131/c-sharp-dictionary-default-value-when-key-does-not-exist
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class DictionaryWithDefault<TKey, TValue> : Dictionary<TKey, TValue>
    {
        private TValue _default;
        /// <summary>
        /// The factory is called once per missing key, so each key gets its own instance, such as a
        /// new list, rather than one shared object.
        /// </summary>
        private Func<TValue> _createDefaultValueFun;
        bool _autoAdd;
        public DictionaryWithDefault()
        {
            // Both constructors set this to true, so a missing key is always added and the
            // throwing branch below is not reached.
            this._autoAdd = true;
        }
        public DictionaryWithDefault(Func<TValue> createDefaultValueFun)
        {
            this._autoAdd = true;
            this._createDefaultValueFun = createDefaultValueFun;
        }
        public new TValue this[TKey key]
        {
            get
            {
                if (this.TryGetValue(key, out var value)) { return value; }
                var defaultValue = _default;
                if (_createDefaultValueFun != null)
                {
                    defaultValue = _createDefaultValueFun();
                }
                if (_autoAdd)
                {
                    // For example, counts["x"] += 1 on an empty int dictionary first stores 0 here
                    // and then stores 1 through the setter.
                    this[key] = defaultValue;
                }
                else
                {
                    throw new Exception("autoAdd 禁止设置为False, 因为会导致潜在的问题. 比如获取一个元素时, 如果元素不存在不会自动添加到字典中. 对该元素的所有修改, 都在字典中丢失了, 比如 a[b].TotalCount++ 这样的操作.");
                }
                return defaultValue;
            }
            set
            {
                base[key] = value;
            }
        }
    }
}
