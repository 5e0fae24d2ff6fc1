/*
 * Reflection helpers that read, write and type-query properties by name, copy fields between
 * objects, build compiled property getters and setters, read the link timestamp from a PE
 * executable and format a stack trace. The field copiers rely on GetAllFieldWithAncestor and
 * GetFieldWithAncestor, which walk the base-type chain because GetFields on a type does not return
 * private fields declared by its bases. The name-based property helpers look the property up on
 * the object's runtime type and do nothing, or return null, when no public property has that name.
 * The expression-based SetPropertyValue is built on GetPropertyValue and the name-based
 * SetPropertyValue.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace IxreVik.Common{

    public static class Reflector{

        /// <summary>
        /// Returns null both when the property is missing and when its value is null, so a caller
        /// can't tell the two apart.
        /// </summary>
        public static object GetPropertyValue(this object ob, string propertyName)
        {
            object ret = null;
            PropertyInfo propertyInfo = ob.GetType().GetProperty(propertyName);
            if (propertyInfo != null)
            {
                ret = propertyInfo.GetValue(ob, null);
            }
            return ret;
        }

        /// <summary>
        /// A name with no matching public property is ignored rather than reported.
        /// </summary>
        public static void SetPropertyValue(this object ob, string propertyName, object value)
        {
            PropertyInfo propertyInfo = ob.GetType().GetProperty(propertyName);
            if (propertyInfo != null)
            {
                propertyInfo.SetValue(ob, value, null);
            }
        }

        public static System.Type GetPropertyType(this object ob, string propertyName)
        {
            System.Type ret = null;
            PropertyInfo propertyInfo = ob.GetType().GetProperty(propertyName);
            if (propertyInfo != null)
            {
                ret = propertyInfo.PropertyType;
            }
            return ret;
        }

        /// <summary>
        /// Own fields come first, then each base type's, stopping before object; a non-private
        /// field declared in a base is also returned by the derived type's GetFields, so it can
        /// appear more than once in the list.
        /// </summary>
        public static List<FieldInfo> GetAllFieldWithAncestor(System.Type type, BindingFlags flag)
        {
            List<FieldInfo> fieldInfos = new List<FieldInfo>();

            fieldInfos.AddRange(type.GetFields(flag));

            if (type.BaseType != null && type.BaseType != typeof(object))
            {
                fieldInfos.AddRange(GetAllFieldWithAncestor(type.BaseType, flag));
            }
            return fieldInfos;
        }

        /// <summary>
        /// Searches from the given type upward and returns the nearest match, so a base field
        /// hidden by a same-named field in a derived type is never reached.
        /// </summary>
        public static FieldInfo GetFieldWithAncestor(System.Type type, string name, BindingFlags flag)
        {
            FieldInfo fieldInfo = type.GetField(name, flag);

            if (fieldInfo != null)
            {
                return fieldInfo;
            }

            if (type.BaseType != null && type.BaseType != typeof(object))
            {
                return GetFieldWithAncestor(type.BaseType, name, flag);
            }
            return null;
        }

        /// <summary>
        /// With isRealFatherAndSon true, the source's own FieldInfo objects are applied to the
        /// target, so the target must be an instance of the source's type or a subtype; e.g.
        /// copying a Base into a new Derived fills every field Derived inherits and leaves
        /// Derived's own fields alone. With false, the target's hierarchy is searched by field name
        /// and fields it lacks are skipped. Reference fields copy the reference, not the object
        /// behind it.
        /// </summary>
        public static void ShallowCopyFormBaseOrSourceObject(object baseOrSourceOb, object subOrTargetOb, bool isRealFatherAndSon = true)
        {
            System.Type baseOrSourceType = baseOrSourceOb.GetType();
            System.Type subOrTargetType = null;
            if (!isRealFatherAndSon)
            {
                subOrTargetType = subOrTargetOb.GetType();
            }

            const BindingFlags BindFlag = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            var fieldInfos = GetAllFieldWithAncestor(baseOrSourceType, BindFlag);

            foreach (var fieldInfo in fieldInfos)
            {
                if (isRealFatherAndSon)
                {
                    fieldInfo.SetValue(subOrTargetOb, fieldInfo.GetValue(baseOrSourceOb));
                }
                else
                {
                    // A same-named field whose type can't take the value makes SetValue throw
                    // ArgumentException.
                    FieldInfo fieldInfoInSub = GetFieldWithAncestor(subOrTargetType, fieldInfo.Name, BindFlag);
                    if (fieldInfoInSub != null)
                    {
                        fieldInfoInSub.SetValue(subOrTargetOb, fieldInfo.GetValue(baseOrSourceOb));
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the method above: the target's field list drives the copy, so in true mode the
        /// source must be an instance of the target's type or a subtype, e.g. copying the inherited
        /// part of a Derived back into a Base.
        /// </summary>
        public static void ShallowCopyFormSubOrSourceObject(object subOrSourceOb, object baseOrTargetOb, bool isRealFatherAndSon = true)
        {
            System.Type subOrSourceType = null;
            System.Type baseOrTargetType = baseOrTargetOb.GetType();            
            if (!isRealFatherAndSon)
            {
                subOrSourceType = subOrSourceOb.GetType();
            }

            const BindingFlags BindFlag = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            var fieldInfos = GetAllFieldWithAncestor(baseOrTargetType, BindFlag);

            foreach (var fieldInfo in fieldInfos)
            {
                if (isRealFatherAndSon)
                {
                    fieldInfo.SetValue(baseOrTargetOb, fieldInfo.GetValue(subOrSourceOb));
                }
                else
                {
                    FieldInfo fieldInfoInSub = GetFieldWithAncestor(subOrSourceType, fieldInfo.Name, BindFlag);
                    if (fieldInfoInSub != null)
                    {
                        fieldInfo.SetValue(baseOrTargetOb, fieldInfoInSub.GetValue(subOrSourceOb));
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a selector such as x =&gt; x.Count; for a value-type property the compiler wraps
        /// the body in a Convert to object, so the UnaryExpression is unwrapped to reach the
        /// member. Only the member name is used, resolved again on the runtime type. Returns true
        /// only when object.Equals finds the values different, e.g. writing a boxed 5 over a boxed
        /// 5 returns false and writes nothing.
        /// </summary>
        public static bool SetPropertyValue<T>(this T ob, Expression<System.Func<T, object>> path, object value)
        {
            var exp = path.Body as UnaryExpression;
            var propPath = exp is null ? path.Body as MemberExpression : exp.Operand as MemberExpression;
            object oldValue = GetPropertyValue(ob, propPath.Member.Name);
            if(!Equals(oldValue, value))
            {
                SetPropertyValue(ob, propPath.Member.Name, value);
                return true;
            }
            return false;          
        }

        //获取pe文件创建的时间（)
        public static DateTime GetPeTimeByLocalTime(string fileName)
        {
            int peTimeStamp;// PE文件的时间标志
            // Follows the PE layout: the file must start with the MZ bytes, the 32-bit value at
            // offset 60 gives the position of the PE signature, and after the 4-byte signature
            // come 4 bytes (machine and section count) and then the TimeDateStamp. A mismatch or
            // short ReadBytes throws Exception carrying errMessage; a file too short for a
            // ReadInt32 throws EndOfStreamException instead.
            using (BinaryReader br = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read)))
            {
                byte[] buff = br.ReadBytes(2);
                string errMessage = "非法的PE文件";
                if (buff.Length != 2)
                {
                    throw new Exception(errMessage);
                }
                if (buff[0] != 0x4D || buff[1] != 0x5A)
                {
                    throw new Exception(errMessage);
                }

                br.BaseStream.Seek(60, SeekOrigin.Begin);
                int pePosition = br.ReadInt32(); // 取'PE00'这四个字节的偏移位置 

                br.BaseStream.Seek(pePosition, SeekOrigin.Begin);
                buff = br.ReadBytes(4);
                if (buff.Length != 4)
                {
                    throw new Exception(errMessage);
                }
                if (buff[0] != 0x50 || buff[1] != 0x45 || buff[2] != 0x00 || buff[3] != 0x00)
                {
                    throw new Exception(errMessage);
                }

                buff = br.ReadBytes(4);
                if (buff.Length != 4)
                {
                    throw new Exception(errMessage);
                }

                peTimeStamp = br.ReadInt32();
            }

            // The stamp is seconds since the Unix epoch in UTC, e.g. 86400 lands one day after the
            // epoch before conversion to the machine's local zone; it is read as a signed int, so
            // a stamp with the top bit set moves before the epoch.
            DateTime peTimeUtcStyle = DateTime.SpecifyKind(new DateTime(1970, 1, 1), DateTimeKind.Utc);
            peTimeUtcStyle = peTimeUtcStyle.AddSeconds(peTimeStamp);
            return peTimeUtcStyle.ToLocalTime();
        }

        //获取pe文件创建的时间(北京时间) 
        public static DateTime GetPeTimeByBeijingTime(string fileName)
        {
            int peTimeStamp;
            // Same parse and checks as GetPeTimeByLocalTime; only the final conversion differs.
            using (BinaryReader br = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read)))
            {
                byte[] buff = br.ReadBytes(2);
                string errMessage = "非法的PE文件";
                if (buff.Length != 2)
                {
                    throw new Exception(errMessage);
                }
                if (buff[0] != 0x4D || buff[1] != 0x5A)
                {
                    throw new Exception(errMessage);
                }

                br.BaseStream.Seek(60, SeekOrigin.Begin);
                int pePosition = br.ReadInt32();// 取'PE00'这四个字节的偏移位置

                br.BaseStream.Seek(pePosition, SeekOrigin.Begin);
                buff = br.ReadBytes(4);
                if (buff.Length != 4)
                {
                    throw new Exception(errMessage);
                }
                if (buff[0] != 0x50 || buff[1] != 0x45 || buff[2] != 0x00 || buff[3] != 0x00)
                {
                    throw new Exception(errMessage);
                }

                buff = br.ReadBytes(4);
                if (buff.Length != 4)
                {
                    throw new Exception(errMessage);
                }

                peTimeStamp = br.ReadInt32();
            }

            DateTime peTimeUtcStyle = DateTime.SpecifyKind(new DateTime(1970, 1, 1), DateTimeKind.Utc);
            peTimeUtcStyle = peTimeUtcStyle.AddSeconds(peTimeStamp);
            // The UTC DateTime is handed to BeiJingTime.ToBeiJingTime instead of ToLocalTime.
            return BeiJingTime.ToBeiJingTime(peTimeUtcStyle);
        }

        //从lambda表达式中获取属性名称和信息
        public static System.Reflection.PropertyInfo SelectProperty<TSource, TResult>(this TSource source,  
            System.Linq.Expressions.Expression<System.Func<TSource, TResult>> selector)  
        {  
            // The body must be a plain member access such as x => x.Name; no Convert unwrap is
            // needed because TResult is the property's own type. Any other body makes the as-cast
            // yield null and the .Member access throw NullReferenceException, and a field access
            // returns null.
            System.Reflection.PropertyInfo member = (selector.Body as System.Linq.Expressions.MemberExpression).Member as System.Reflection.PropertyInfo; 
            return member;
        }

        /// <summary>
        /// Builds and compiles i =&gt; (object)i.propertyName once; the delegate does no reflection
        /// per call, so callers can keep and reuse it. Value-typed properties are boxed by the
        /// Convert node, and a name Ts lacks makes Expression.Property throw ArgumentException.
        /// </summary>
        public static Func<Ts, object> CompiledPropGetter<Ts>(String propertyName)  
        {  
            var instance = Expression.Parameter(typeof(Ts), "i");  
            var property = Expression.Property(instance, propertyName);  
            var convert = Expression.Convert(property, typeof(object));  
            return (Func<Ts, object>)Expression.Lambda(convert, instance).Compile();  
        }

        public static Func<Ts, object> CompiledPropGetter<Ts>(PropertyInfo propertyInfo)  
        {  
            var instance = Expression.Parameter(typeof(Ts), "i");  
            // Only the name is used, resolved again on Ts, so a PropertyInfo taken from another
            // type works if Ts has a property of that name.
            var property = Expression.Property(instance, propertyInfo.Name);  
            var convert = Expression.Convert(property, typeof(object));  
            return (Func<Ts, object>)Expression.Lambda(convert, instance).Compile();  
        }

        public static Action<Ts, object> CompiledPropSetter<Ts>(String propertyName)  
        {  
            var instance = Expression.Parameter(typeof(Ts), "i");  
            var property = Expression.Property(instance, propertyName);  
            var argument = Expression.Parameter(typeof(object), propertyName);   
            // Convert casts or unboxes the object argument to the property type when the setter
            // runs, so a value of the wrong type throws InvalidCastException and null for a
            // value-type property throws NullReferenceException.
            var setterCall = Expression.Assign(property, Expression.Convert(argument, property.Type));  
            return Expression.Lambda<Action<Ts, object>>(setterCall, instance, argument).Compile();  
        }  
        
        public static Action<Ts, object> CompiledPropSetter<Ts>(PropertyInfo propertyInfo)  
        {  
            var instance = Expression.Parameter(typeof(Ts), "i");  
            // Unlike the string overload, the PropertyInfo itself is bound, so it must be declared
            // on Ts or a type Ts derives from.
            var property = Expression.Property(instance, propertyInfo);  
            var argument = Expression.Parameter(typeof(object), propertyInfo.Name);   
            var setterCall = Expression.Assign(property, Expression.Convert(argument, property.Type));  
            return Expression.Lambda<Action<Ts, object>>(setterCall, instance, argument).Compile();  
        }

        public static string GetStackTraceInfo(System.Diagnostics.StackTrace stackTrace, bool onlyShowMyFile)
        {
            StringBuilder sb = new StringBuilder();

            var frameArray = stackTrace.GetFrames();
            for (int i = 0; i < frameArray.Length; i++)
            {
                // Frames without file info, as when no symbols are loaded, are skipped when
                // onlyShowMyFile is set; i still counts every frame, so printed indices can have
                // gaps, e.g. 0, 3, 4.
                if (onlyShowMyFile && string.IsNullOrEmpty(frameArray[i].GetFileName())) continue;
                var methodInfo = frameArray[i].GetMethod();
                // A dynamic method can have no declaring type, hence the placeholder.
                string declaringType = "(anonymous)";
                if(methodInfo.DeclaringType is not null)
                {
                    declaringType = methodInfo.DeclaringType.ToString();
                }

                sb.AppendLine(string.Format("[CALL STACK][{0}]: {1} line:{2} column:{3} {4}.{5}", 
                    i,
                    frameArray[i].GetFileName(),
                    frameArray[i].GetFileLineNumber(),
                    frameArray[i].GetFileColumnNumber(), 
                    declaringType,	          
                    methodInfo.Name)); 
            }

            return sb.ToString();
        }

        public static T DeepCopy<T>(T ob)
        {
          // Forwards to DeepCopyHelper, which holds the copy rules.
          return DeepCopyHelper.DeepCopy<T>(ob);
        }
    }
}
