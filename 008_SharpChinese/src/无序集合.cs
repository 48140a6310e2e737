/*
 * A generic unordered collection keeps its elements in a list and compares two collections by a
 * hash that ignores element order. Elements implementing 可标识类接口 are hashed through 获取标识符(), others
 * through their own GetHashCode, and both == and Equals defer to that hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;


//===符号集
using SharpChinese  ;

namespace SharpChinese
{


    //=====不确定可确定化，其表示答案可能不唯一。
    //=====此处将可以计算的元素组合为一个无序集合，如果题意规定不一样，可以直接定义。
    public class 无序集合<T>
    {
        List<T> _datas = new List<T>();

        public 无序集合(params T[] 元素)
        {
            if (元素 != null && 元素.Length > 0)
            {
                _datas.AddRange(元素);
            }
        }

        /// <summary>
        /// Only elements of type T are kept, so a mixed sequence of ints and strings given to
        /// 无序集合&lt;int&gt; keeps just the ints.
        /// </summary>
        public 无序集合(global::System.Collections.IEnumerable 元素组)
        {
            IEnumerable<T> datas = 元素组.OfType<T>();

            if (datas.Any())
            {
                _datas.AddRange(datas);
            }
        }


        public static bool operator ==(无序集合<T> 集合1, 无序集合<T> 集合2)
        {
            if (ReferenceEquals(集合1, 集合2))
            {
                return true;
            }
            if (ReferenceEquals(集合1, null) || ReferenceEquals(集合2, null))
            {
                return false;
            }
            // Equality rests on the order-independent hash, so collections built from 1,2 and from
            // 2,1 compare equal.
            return 集合1.GetHashCode() == 集合2.GetHashCode();
        }
        public static bool operator !=(无序集合<T> 集合1, 无序集合<T> 集合2)
        {
            return !(集合1 == 集合2);
        }

        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }

            return this == (无序集合<T>)obj;
        }

        public override int GetHashCode()
        {
            List<int> 散列码组 = new List<int>();

            foreach (var 元素 in _datas)
            {
                if (元素 is 可标识类接口)
                {
                    散列码组.Add((元素 as 可标识类接口).获取标识符().GetHashCode());
                }
                else
                {
                    // A null element contributes 0 to the list of codes.
                    散列码组.Add(元素 == null ? 0 : 元素.GetHashCode());
                }
            }

            //元素排序的目的是为了让每个顺序不同但元素相同的集合散列码一致。
            散列码组.Sort();

            // Each sorted code goes on its own line before the text is hashed, so duplicates
            // count: {1,1} yields different text from {1}.
            global::System.Text.StringBuilder 字符组 = new global::System.Text.StringBuilder();


            foreach (var 码 in 散列码组)
            {
                字符组.AppendLine(码.ToString());
            }

            return 字符组.ToString().GetHashCode();
        }
    }


}
