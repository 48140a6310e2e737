/*
 * Extension methods on Type that wrap reflection calls for member lookup, type tests, assembly
 * details and attribute search. A static constructor fills a fixed list of full type names once,
 * and only 是跨平台基本类型 reads it. Every other method works only on the Type it is given.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SharpChinese.System
{
    public static class TypeExt
    {
        private static readonly Type Void类型;
        /// <summary>
        /// Holds the full names of the fourteen types that 是跨平台基本类型 accepts; Decimal and DateTime
        /// are not among them.
        /// </summary>
        private static List<String> _跨平台基本类型;

        static TypeExt()
        {
            Void类型 = typeof(void);
            _跨平台基本类型 = new List<String>();
            _跨平台基本类型.Add(typeof(void).FullName);
            _跨平台基本类型.Add(typeof(Boolean).FullName);
            _跨平台基本类型.Add(typeof(Int32).FullName);
            _跨平台基本类型.Add(typeof(UInt32).FullName);
            _跨平台基本类型.Add(typeof(Int16).FullName);
            _跨平台基本类型.Add(typeof(UInt16).FullName);
            _跨平台基本类型.Add(typeof(Int64).FullName);
            _跨平台基本类型.Add(typeof(UInt64).FullName);
            _跨平台基本类型.Add(typeof(Single).FullName);
            _跨平台基本类型.Add(typeof(Double).FullName);
            _跨平台基本类型.Add(typeof(Byte).FullName);
            _跨平台基本类型.Add(typeof(sbyte).FullName);
            _跨平台基本类型.Add(typeof(Char).FullName);
            _跨平台基本类型.Add(typeof(String).FullName);
        }

        /// <summary>
        /// Returns only public instance fields and properties, so static members are left out. The
        /// null filter makes FindMembers apply no further test.
        /// </summary>
        public static MemberInfo[] 获取公共字段和属性(this Type 类型)
        {
             return 类型.FindMembers(MemberTypes.Field | MemberTypes.Property, 
                BindingFlags.Public | BindingFlags.Instance, null, null);
        }
        public static String 名称(this Type 类型)
        {
            return 类型.Name;
        }
        public static String 全名(this Type 类型)
        {
            return 类型.FullName;
        }
        public static bool 是Void(this Type 类型)
        {
            return 类型 == Void类型;
        }
        public static bool 不是Void(this Type 类型)
        {
            return 类型 != Void类型;
        }
        public static bool 是接口(this Type 类型)
        {
            return 类型.IsInterface;
        }
        public static bool 是引用类型(this Type 类型)
        {
            return !类型.IsValueType;
        }
        public static bool 是数组(this Type 类型)
        {
            return 类型.IsArray;
        }
        public static bool 可以序列化(this Type 类型)
        {
            return 类型.IsSerializable;
        }
        public static String 程序集路径(this Type 类型)
        {
            return 类型.Assembly.Location;
        }
        public static String 程序集全名(this Type 类型)
        {
            return 类型.Assembly.FullName;
        }
        /// <summary>
        /// GetArrayRank throws for a type that is not an array. 是一维数组 avoids this by testing
        /// IsArray first.
        /// </summary>
        public static bool 数组维度是(this Type 类型, Int32 维度)
        {
            return 类型.GetArrayRank() == 维度;
        }
        public static bool 是一维数组(this Type 类型)
        {
            return 类型.IsArray && 类型.GetArrayRank() == 1;
        }
        public static Type 获取元类型(this Type 类型)
        {
            return 类型.GetElementType();
        }
        /// <summary>
        /// Matches by FullName, so typeof(int) matches System.Int32 and typeof(decimal) does not. A
        /// generic parameter has a null FullName, finds no entry and yields false.
        /// </summary>
        public static bool 是跨平台基本类型(this Type 类型)
        {
            return _跨平台基本类型.IndexOf(类型.FullName) >= 0;
        }
        public static MethodInfo[] 获取所有方法(this Type 类型)
        {
            return 类型.GetMethods();
        }
        public static PropertyInfo[] 获取所有属性(this Type 类型)
        {
            return 类型.GetProperties();
        }
        public static MethodInfo[] 获取所有公共方法(this Type 类型)
        {
            // Unlike 获取公共字段和属性, this and 获取所有公共属性 include static members as well as instance ones.
            return 类型.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        }
        public static PropertyInfo[] 获取所有公共属性(this Type 类型)
        {
            return 类型.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        }
        /// <summary>
        /// True when the type is T itself. When T is an interface, it is also true if GetInterfaces
        /// lists T, and that list includes inherited interfaces. When T is a class, it is also true
        /// if the type derives from T according to IsSubclassOf.
        /// </summary>
        public static bool 是<T>(this Type type2)
        { 
            Type type1 = typeof(T); 

            if (type2 == type1) 
                return true;

            if (type1.IsInterface)
            {
              Type[] tt = type2.GetInterfaces();

              if (tt != null) 
              {
                for (int i22 = 0; i22 < tt.Length; i22++)
                {
                    if (tt[i22] == type1)
                        return true;
                }
              }         
            }
            else if (type2.IsSubclassOf(type1)) 
                return true; 
 
            return false; 
        }
        /// <summary>
        /// Walks the interfaces in GetInterfaces order and stops at the first one that carries
        /// attribute T, looked up with inherit set. It then outputs that interface and its first
        /// such attribute. With no interfaces or no match, both outputs are null and the result is
        /// false.
        /// </summary>
        public static bool 获取接口和标识<T>(this Type 原类型, out Type 接口类型, out T 标识) where T : class
        {
            Type[] ts = 原类型.GetInterfaces();

            if (ts != null && ts.Length > 0)
            {
                T[] rs;
                
                foreach (Type t in ts)
                {
                     // The as-cast yields null when the returned array is not a T[], and that
                     // interface is then skipped.
                     rs = t.GetCustomAttributes(typeof(T), true) as T[];
                     
                     if (rs != null && rs.Length > 0)
                     {
                         接口类型 = t;
                         标识 = rs[0];
                         return true;
                     }
                }
            }
            接口类型 = null;
            标识 = null;
            return false;
        }
    }
}
