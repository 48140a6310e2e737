/*
 * Loops over a non-generic IEnumerable as elements of type T, and wraps C# lock statements around
 * actions. The plain operation types loop on the calling thread. The types whose names start with
 * __ store a collection fetcher and pass a lambda to 异步.执行. That lambda materialises the data as
 * an IList<T>, splits an index range with 动态索引生成器 and builds one Action per part, tracking parts
 * through 加 and 减一 on a 倒数等待. Counted loops are set up by the chain 从, 到 and 每隔, which writes _起始,
 * _结束 and _间隔 into one shared operation object that 执行 later reads. The result-combining variants
 * keep one accumulator per part and hand each accumulator to a combine callback given to the 倒数等待.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Media3D;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Media;
using System.ServiceProcess;
using System.Security.Principal;
using System.Management;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using SharpChinese;

namespace SharpChinese
{
	/// <summary>
	/// 这是一个对IEnumerable遍历的雏形，可以直接用于遍历数组等的IEnumerable对象，泛型集合特别处理了。
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public static class 遍历器<T>
	{
		/// <summary>
		/// Filtering happens when the loop runs, not here, because the constructor wraps the source
		/// in OfType&lt;T&gt;, which is deferred.
		/// </summary>
		public static 遍历操作<T> 遍历(IEnumerable 集合)
		{
			var 操作对象 = new 遍历操作<T>(集合);
			return 操作对象;
		}

		/// <summary>
		/// The fetcher is called immediately on the calling thread. The __遍历器 overload instead
		/// stores the fetcher and calls it only when a loop starts.
		/// </summary>
		public static 遍历操作<T> 遍历(Func<IEnumerable> 集合获取代码)
		{
			//执行自定义获取集合的代码,此时类型为IEnumerable
			var 集合 = 集合获取代码();
			var 操作对象 = new 遍历操作<T>(集合);
			return 操作对象;
		}

		/// <summary>
		/// The returned operation has _起始, _结束 and _间隔 at zero, so 从, 到 and 每隔 must be called
		/// first. With the zero defaults the loop body never runs.
		/// </summary>
		public static 计数遍历操作<T> 计数遍历(IEnumerable 集合)
		{
			var 操作对象 = new 计数遍历操作<T>(集合);
			return 操作对象;
		}

		public static 计数遍历操作<T> 计数遍历(Func<IEnumerable> 集合获取代码)
		{
			//执行自定义获取集合的代码,此时类型为IEnumerable
			var 集合 = 集合获取代码();
			var 操作对象 = new 计数遍历操作<T>(集合);
			return 操作对象;
		}
	}

	/// <summary>
	/// __开头的类型都要弃用。 该类型为线程安全的遍历处理类型
	/// </summary>
	public static class __遍历器<T>
	{
		/// <summary>
		/// Wrapping the collection in a lambda lets both overloads share the fetcher-based
		/// constructor. The collection is read when a loop starts.
		/// </summary>
		public static __遍历操作<T> 遍历(IEnumerable 集合)
		{
			var 操作对象 = new __遍历操作<T>(() => { return 集合; });
			return 操作对象;
		}

		public static __遍历操作<T> 遍历(Func<IEnumerable> 集合获取代码)
		{
			var 操作对象 = new __遍历操作<T>(集合获取代码);
			return 操作对象;
		}

		public static __计数遍历操作<T> 计数遍历(IEnumerable 集合)
		{
			var 操作对象 = new __计数遍历操作<T>(() => { return 集合; });
			return 操作对象;
		}

		public static __计数遍历操作<T> 计数遍历(Func<IEnumerable> 集合获取代码)
		{
			var 操作对象 = new __计数遍历操作<T>(集合获取代码);
			return 操作对象;
		}
	}

	/// <summary>
	/// 这是同步的遍历操作类型
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class 遍历操作<T>
	{
		/// <summary>
		/// A lazily filtered view of the source. Each 对每一个元素执行 call enumerates the source again,
		/// skipping elements that are not T.
		/// </summary>
		private IEnumerable<T> _集合;
		internal 遍历操作(IEnumerable 集合) { _集合 = 集合.OfType<T>(); }

		public void 对每一个元素执行(Action<T> 执行代码)
		{
			if (_集合 == null) { return; }
			//执行普通遍历
			foreach (var 元素 in _集合) { 执行代码(元素); }
		}

		/// <summary>
		/// 每次调用执行代吗前会初始化一个状态对象，状态对象的类型为包含遍历状态的类型。
		/// 如果执行的代码将状态对象的标记位符合遍历停止位，那么遍历将会停止
		/// </summary>
		/// <param name="执行代码"></param>
		public void 对每一个元素执行(Action<T, 遍历状态> 执行代码)
		{
			if (_集合 == null) { return; }
			// One 遍历状态 serves the whole pass, so a stop flag set for one element is still set when
			// the next check runs.
			遍历状态 遍历状态对象;
			//执行带有状态的遍历
			遍历状态对象 = new 遍历状态(); ;
			foreach (var 元素 in _集合)
			{
				执行代码(元素, 遍历状态对象);
				// The check follows the callback, so the element that requests the stop is fully
				// processed and no later element is visited.
				if (遍历状态对象.要求停止)
				{
					return;
				}
			}
		}
	}

	public class __遍历操作<T>
	{
		/// <summary>
		/// Stored unevaluated. Every loop call invokes it again inside the lambda given to 异步.执行,
		/// so each call may see a different collection.
		/// </summary>
		private Func<IEnumerable> _集合获取代码;

		internal __遍历操作(Func<IEnumerable> 集合获取代码)
		{
			//自动转换的操作，将直接使用用户提供的转换函数
			_集合获取代码 = 集合获取代码;
		}

		/// <summary>
		/// 线程安全，当子线程遍历完成后回调确定是否完成的方法（异常回调方法）
		/// </summary>
		/// <param name="执行代码"></param>
		/// <returns></returns>
		public 倒数等待 对每一个元素执行(Action<T> 执行代码)
		{
			// Without a fetcher, nothing runs and a 倒数等待 with count 0 is returned.
			if (_集合获取代码 == null) { return new 倒数等待(0); }

			var 等待对象 = new 倒数等待(1);//这里的1是自身operation线程的计数

			异步.执行(() =>
			{
				try
				{
					//使用集合获取代码取得
					var 集合 = _集合获取代码();
					// Early returns and exceptions both pass through the outer finally, so the
					// starting count of 1 is released on these paths too.
					if (集合 == null) { return; }
					var c = Environment.ProcessorCount;
					// c is the number of parts requested from 分成. For example, on a single-core
					// machine c becomes 2, and on an eight-core machine it stays 8.
					if (c == 1) { c = c + 1; }//如果核心线程只有1个。我们独立出一个arraySegment线程启动
					//查找可用线程，使用索引段把线程能力推到最大
					IList<T> 数据;
					//尝试切割目标集合成可操作对象
					if (集合 is IList<T>) { 数据 = (IList<T>)集合; }
					else { 数据 = 集合.OfType<T>().ToList(); }
					if (数据 == null) { return; }

					// An IList<T> source is cast, not copied, so its length must not change while
					// parts index it. Any other source is copied through OfType<T>, which drops
					// non-T elements, so indices refer to the filtered list.
					var 所有部分索引 = 动态索引生成器.按条件(0, 数据.Count, 1).分成(c).部份();
					if (所有部分索引 == null) { return; }

					// The count is raised by the number of parts before any part is started. The
					// outer lambda's own 1 is released by its finally only after the parts have
					// been handed to 异步.执行.
					等待对象.加(所有部分索引.Length);//分割后修改计数

					//每个线程包装自己需要遍历的成员副本集合获取代码
					var funs = new Action[所有部分索引.Length];
					for (int i = 0; i < funs.Length; i++)
					{
						// Copying the segment into a local inside the loop gives each Action its
						// own segment. Capturing i instead would let every closure see the final
						// value of the single loop variable.
						var arraySegment = 所有部分索引[i];
						funs[i] = () =>
						{
							// 减一 sits in finally, so it runs for this part even when 执行代码 throws.
							try
							{
								int index;
								//提取索引段里的所有索引，直到被用完
								while (arraySegment.下一个索引(out index))
								{ 执行代码(数据[index]); }
							}
							finally { 等待对象.减一(); }
						};
					}
					//执行每个索引段句柄
					异步.执行(funs);
				}
				finally { 等待对象.减一(); }
			});

			return 等待对象;
		}

		public 倒数等待 对每一个元素执行(Action<T, 遍历状态> 执行代码)
		{
			if (_集合获取代码 == null) { return new 倒数等待(0); }

			var 等待对象 = new 倒数等待(1);//这里的1是自身operation线程的计数

			异步.执行(() =>
			{
				try
				{
					var 集合 = _集合获取代码();
					if (集合 == null) { return; }
					var c = Environment.ProcessorCount;
					if (c == 1) { c = c + 1; }//如果核心线程只有1个。我们独立出一个arraySegment线程启动
					//提取所有线程提供的索引
					IList<T> 数据;
					//尝试切割目标集合成可操作对象
					if (集合 is IList<T>) { 数据 = (IList<T>)集合; }
					else { 数据 = 集合.OfType<T>().ToList(); }
					if (数据 == null) { return; }
					var 所有部分索引 = 动态索引生成器.按条件(0, 数据.Count, 1).分成(c).部份();
					if (所有部分索引 == null) { return; }

					//生成用于遍历的状态对象
					var 状态 = new 遍历状态();

					等待对象.加(所有部分索引.Length);//分割后修改计数

					//每个线程包装自己需要遍历的成员副本集合获取代码
					var funs = new Action[所有部分索引.Length];
					for (int i = 0; i < funs.Length; i++)
					{
						var arraySegment = 所有部分索引[i];
						funs[i] = () =>
						{
							try
							{
								int index;
								//提取索引段里的所有索引，直到被用完
								while (arraySegment.下一个索引(out index))
								{
									执行代码(数据[index], 状态);
									if (状态.要求停止) { return; }
								}
							}
							finally { 等待对象.减一(); }
						};
					}
					//执行每个索引段句柄
					异步.执行(funs);
				}
				finally { 等待对象.减一(); }
			});

			return 等待对象;
		}

		/// <summary>
		/// 线程安全，返回一个合成对象
		/// </summary>
		/// <typeparam name="T1"></typeparam>
		/// <param name="执行代码"></param>
		/// <param name="组合元素初始值获取代码"></param>
		/// <returns></returns>
		public __遍历结果组合操作<T, T1> 获取部分结果<T1>(Action<T, T1> 执行代码, Func<T1> 组合元素初始值获取代码)
		{
			// Only stores the fetcher and callbacks. Nothing runs until 再对每个部分结果执行 is called on
			// the returned object.
			return new __遍历结果组合操作<T, T1>(_集合获取代码, 执行代码, 组合元素初始值获取代码);
		}

		/// <summary>
		/// 线程安全，应当返回一个合成对象
		/// </summary>
		/// <typeparam name="T1"></typeparam>
		/// <param name="执行代码"></param>
		/// <param name="组合元素初始值获取代码"></param>
		/// <returns></returns>
		public __可停止遍历结果组合操作<T, T1> 获取部分结果<T1>(Action<T, 遍历状态, T1> 执行代码, Func<T1> 组合元素初始值获取代码)
		{
			return new __可停止遍历结果组合操作<T, T1>(_集合获取代码, 执行代码, 组合元素初始值获取代码);
		}
	}

	public class __遍历结果组合操作<T, T1>
	{
		private Func<IEnumerable> _集合获取代码;
		private Action<T, T1> _遍历执行代码;
		/// <summary>
		/// Called once per part to create that part's accumulator; with four parts it runs four
		/// times.
		/// </summary>
		private Func<T1> _组合元素初始值获取代码;

		internal __遍历结果组合操作(Func<IEnumerable> 集合获取代码, Action<T, T1> 遍历执行代码, Func<T1> 组合元素初始值获取代码)
		{
			this._集合获取代码 = 集合获取代码;
			this._遍历执行代码 = 遍历执行代码;
			this._组合元素初始值获取代码 = 组合元素初始值获取代码;
		}

		/// <summary>
		/// 再获取子线程的所有遍历值共同组合之后自动执行组合之后的结果组合代码
		/// </summary>
		/// <param name="结果组合代码"></param>
		/// <returns></returns>
		public 倒数等待 再对每个部分结果执行(Action<T1> 结果组合代码)
		{
			if (_集合获取代码 == null) { return new 倒数等待(0); }

			// Assigned inside the background lambda after the split. If the fetcher or the split
			// yields null, 结果组 stays null and the lambda given to 倒数等待 makes no calls to 结果组合代码.
			T1[] 结果组 = null;
			var 等待对象 = new 倒数等待(1, () =>
			{
				//最后一个线程减一的时候回调的方法
				if (结果组 != null)
				{
					// Accumulators are passed one at a time in part order, so 结果组合代码 does the
					// merging itself.
					foreach (var 结果 in 结果组)
					{
						结果组合代码(结果);
					}
				}
			});
			异步.执行(() =>
			{
				try
				{
					var 集合 = _集合获取代码();
					if (集合 == null) { return; }
					var c = Environment.ProcessorCount;
					if (c == 1) { c = c + 1; }//如果核心线程只有1个。我们独立出一个arraySegment线程启动
					//查找可用线程，使用索引段把线程能力推到最大
					IList<T> 数据;
					//尝试切割目标集合成可操作对象
					if (集合 is IList<T>) { 数据 = (IList<T>)集合; }
					else { 数据 = 集合.OfType<T>().ToList(); }
					if (数据 == null) { return; }
					var 所有部分索引 = 动态索引生成器.按条件(0, 数据.Count, 1).分成(c).部份();
					if (所有部分索引 == null) { return; }

					等待对象.加(所有部分索引.Length);//分割后修改计数

					//每个线程包装自己需要遍历的成员副本
					var funs = new Action[所有部分索引.Length];
					结果组 = new T1[所有部分索引.Length];
					for (int i = 0; i < funs.Length; i++)
					{
						// Copies i so each closure reads its own slot of 结果组 and 所有部分索引; the for
						// variable i is one variable shared by every closure.
						var 当前数据索引 = i;
						// Each part gets its own accumulator, so parts never write to the same
						// slot. T1 is passed by value to _遍历执行代码, so results only reach 结果组 when
						// T1 is a reference type that the callback changes.
						结果组[当前数据索引] = _组合元素初始值获取代码();
						funs[当前数据索引] = () =>
						{
							try
							{
								int index;
								//提取索引段里的所有索引，直到被用完
								while (所有部分索引[当前数据索引].下一个索引(out index))
								{ _遍历执行代码(数据[index], 结果组[当前数据索引]); }
							}
							finally { 等待对象.减一(); }
						};
					}
					//执行每个索引段句柄
					异步.执行(funs);
				}
				finally { 等待对象.减一(); }
			});
			return 等待对象;
		}
	}

	public class __可停止遍历结果组合操作<T, T1>
	{
		private Func<IEnumerable> _集合获取代码;
		private Action<T, 遍历状态, T1> _遍历执行代码;
		private Func<T1> _组合元素初始值获取代码;

		internal __可停止遍历结果组合操作(Func<IEnumerable> 集合获取代码, Action<T, 遍历状态, T1> 遍历执行代码, Func<T1> 组合元素初始值获取代码)
		{
			this._集合获取代码 = 集合获取代码;
			this._遍历执行代码 = 遍历执行代码;
			this._组合元素初始值获取代码 = 组合元素初始值获取代码;
		}

		/// <summary>
		/// 再获取子线程的所有遍历值共同组合之后自动执行组合之后的结果组合代码
		/// </summary>
		/// <param name="结果组合代码"></param>
		/// <returns></returns>
		public 倒数等待 再对每个部分结果执行(Action<T1> 结果组合代码)
		{
			if (_集合获取代码 == null) { return new 倒数等待(0); }

			T1[] 结果组 = null;
			var 等待对象 = new 倒数等待(1, () =>
			{
				//等待子线程结束之后执行合作组合代码
				if (结果组 != null)
				{
					foreach (var 结果 in 结果组)
					{
						结果组合代码(结果);
					}
				}
			});

			异步.执行(() =>
			{
				try
				{
					var 集合 = _集合获取代码();
					if (集合 == null) { return; }
					var c = Environment.ProcessorCount;
					if (c == 1) { c = c + 1; }//如果核心线程只有1个。我们独立出一个arraySegment线程启动
					//提取所有线程提供的索引
					IList<T> 数据;
					//尝试切割目标集合成可操作对象
					if (集合 is IList<T>) { 数据 = (IList<T>)集合; }
					else { 数据 = 集合.OfType<T>().ToList(); }
					if (数据 == null) { return; }
					var 所有部分索引 = 动态索引生成器.按条件(0, 数据.Count, 1).分成(c).部份();
					if (所有部分索引 == null) { return; }

					//生成用于遍历的状态对象
					var 状态 = new 遍历状态();

					等待对象.加(所有部分索引.Length);//分割后修改计数

					//每个线程包装自己需要遍历的成员副本
					var funs = new Action[所有部分索引.Length];
					// Parts share one 遍历状态 but keep separate accumulators. After a stop request,
					// each slot of 结果组 holds whatever its part accumulated before it returned.
					结果组 = new T1[所有部分索引.Length];
					for (int i = 0; i < funs.Length; i++)
					{
						var 当前数据索引 = i;
						结果组[当前数据索引] = _组合元素初始值获取代码();
						funs[当前数据索引] = () =>
						{
							try
							{
								int index;
								//提取索引段里的所有索引，直到被用完
								while (所有部分索引[当前数据索引].下一个索引(out index))
								{
									// The stop check comes after the accumulator update, so the
									// element that requests the stop is still counted.
									_遍历执行代码(数据[index], 状态, 结果组[当前数据索引]);
									//检查状态结果
									if (状态.要求停止) { return; }
								}
							}
							finally { 等待对象.减一(); }
						};
					}
					异步.执行(funs);
				}
				finally { 等待对象.减一(); }
			});
			return 等待对象;
		}
	}

	public class 计数遍历操作<T>
	{
		/// <summary>
		/// Deferred OfType view, so the source is re-enumerated on each access.
		/// </summary>
		internal IEnumerable<T> _集合;

		/// <summary>
		/// internal立即处理开始的计数
		/// 等待用户指定到哪、或者直接行动作
		/// </summary>
		internal int _起始;
		internal int _结束;
		internal int _间隔;

		internal 计数遍历操作(IEnumerable 集合) { this._集合 = 集合.OfType<T>(); }

		internal void 执行(Action<int, T> 执行代码)
		{
			if (_集合 == null) { return; }
			//执行带有遍历状态的遍历成员处理
			int i = _起始;
			// The range is half-open. For example, 从(1).到(7).每隔(3) visits 1 and 4; i then becomes
			// 7 and the loop ends.
			while (i < _结束)
			{
				// ElementAt on the deferred OfType sequence walks it from its start for every
				// index. An index past the last T element throws ArgumentOutOfRangeException.
				var 元素 = _集合.ElementAt(i);
				//传入1层检索结果作为基数
				执行代码(i, 元素);
				i = i + _间隔;
			}
		}

		internal void 执行(Action<int, T, 遍历状态> 执行代码)
		{
			if (_集合 == null) { return; }
			// Created once per 执行 call, so a stop in one call does not affect a later call.
			var 遍历状态对象 = new 遍历状态();
			//执行带有遍历状态的遍历成员处理
			int i = _起始;
			while (i < _结束)
			{
				var 元素 = _集合.ElementAt(i);
				//传入1层检索结果作为基数
				执行代码(i, 元素, 遍历状态对象);
				//检查状态对象
				if (遍历状态对象.要求停止) { return; }
				i = i + _间隔;
			}
		}

		/// <summary>
		/// Writes into this instance and returns a wrapper around it. The whole chain of 从, 到, 每隔
		/// and 执行 therefore shares one object, and reusing it overwrites earlier settings.
		/// </summary>
		public 计数遍历到操作<T> 从(int 起始值)
		{
			this._起始 = 起始值;
			return new 计数遍历到操作<T>(this);
		}
	}

	public class __计数遍历操作<T>
	{
		/// <summary>
		/// Read only when a loop starts; the range fields below are also read then, not when they
		/// are set.
		/// </summary>
		internal Func<IEnumerable> _集合获取代码;

		/// <summary>
		/// internal立即处理开始的计数
		/// 等待用户指定到哪、或者直接行动作
		/// </summary>
		internal int _起始;
		internal int _结束;
		internal int _间隔;

		internal __计数遍历操作(Func<IEnumerable> 集合获取代码)
		{
			//自动转换的操作，将直接使用用户提供的转换函数
			this._集合获取代码 = 集合获取代码;
		}

		/// <summary>
		/// 针对IList集合进行优化，请直接转换到IList再进行使用
		/// 立即执行,异步
		/// </summary>
		/// <param name="执行代码"></param>
		internal 倒数等待 执行(Action<int, T> 执行代码)
		{
			if (_集合获取代码 == null) { return new 倒数等待(0); }

			var 等待对象 = new 倒数等待(1);//这里的1是自身operation线程的计数

			异步.执行(() =>
			{
				try
				{
					//使用集合获取代码取得
					var 集合 = _集合获取代码();
					if (集合 == null) { return; }
					var c = Environment.ProcessorCount;
					if (c == 1) { c = c + 1; }//如果核心线程只有1个。我们独立出一个arraySegment线程启动
					//尝试切割目标集合成可操作对象
					IList<T> 数据;
					if (集合 is IList<T>) { 数据 = (IList<T>)集合; }
					else { 数据 = 集合.OfType<T>().ToList(); }
					if (数据 == null) { return; }

					//查找可用线程，使用索引段把线程能力推到最大
					var 所有部分索引 = 动态索引生成器.按条件(_起始, _结束, _间隔).分成(c).部份();
					if (所有部分索引 == null) { return; }

					等待对象.加(所有部分索引.Length);//分割后修改计数

					//每个线程包装自己需要遍历的成员副本集合获取代码
					var funs = new Action[所有部分索引.Length];
					for (int i = 0; i < funs.Length; i++)
					{
						var arraySegment = 所有部分索引[i];
						funs[i] = () =>
						{
							try
							{
								int index;
								//提取索引段里的所有索引，直到被用完
								while (arraySegment.下一个索引(out index))
								{ 执行代码(index, 数据[index]); }
							}
							finally { 等待对象.减一(); }
						};
					}
					//执行每个索引段句柄
					异步.执行(funs);
				}
				finally { 等待对象.减一(); }
			});

			return 等待对象;
		}

		internal 倒数等待 执行(Action<int, T, 遍历状态> 执行代码)
		{
			if (_集合获取代码 == null) { return new 倒数等待(0); }

			var 等待对象 = new 倒数等待(1);//这里的1是自身operation线程的计数

			异步.执行(() =>
			{
				try
				{
					var 集合 = _集合获取代码();
					if (集合 == null) { return; }
					var c = Environment.ProcessorCount;
					if (c == 1) { c = c + 1; }//如果核心线程只有1个。我们独立出一个arraySegment线程启动
					//提取所有线程提供的索引
					IList<T> 数据;
					//尝试切割目标集合成可操作对象
					if (集合 is IList<T>) { 数据 = (IList<T>)集合; }
					else { 数据 = 集合.OfType<T>().ToList(); }
					if (数据 == null) { return; }
					// The range fields are read here inside the background lambda, so values
					// changed after 执行 returned but before this point would be used.
					var 所有部分索引 = 动态索引生成器.按条件(_起始, _结束, _间隔).分成(c).部份();
					if (所有部分索引 == null) { return; }

					//生成用于遍历的状态对象
					var 状态 = new 遍历状态();

					等待对象.加(所有部分索引.Length);//分割后修改计数

					//每个线程包装自己需要遍历的成员副本集合获取代码
					var funs = new Action[所有部分索引.Length];
					for (int i = 0; i < funs.Length; i++)
					{
						var arraySegment = 所有部分索引[i];
						funs[i] = () =>
						{
							try
							{
								int index;
								//提取索引段里的所有索引，直到被用完
								while (arraySegment.下一个索引(out index))
								{
									执行代码(index, 数据[index], 状态);
									if (状态.要求停止) { return; }
								}
							}
							finally { 等待对象.减一(); }
						};
					}
					//执行每个索引段句柄
					异步.执行(funs);
				}
				finally { 等待对象.减一(); }
			});

			return 等待对象;
		}

		/// <summary>
		/// 线程安全，返回一个合成对象
		/// </summary>
		/// <typeparam name="T1"></typeparam>
		/// <param name="执行代码"></param>
		/// <param name="组合元素初始值获取代码"></param>
		/// <returns></returns>
		internal __计数遍历结果组合操作<T, T1> 获取部分结果<T1>(Action<int, T, T1> 执行代码, Func<T1> 组合元素初始值获取代码)
		{
			// Passes this instance itself, so the result object reads the fetcher and range fields
			// only when its own loop starts.
			return new __计数遍历结果组合操作<T, T1>(this, 执行代码, 组合元素初始值获取代码);
		}

		/// <summary>
		/// 线程安全，应当返回一个合成对象
		/// </summary>
		/// <typeparam name="T1"></typeparam>
		/// <param name="执行代码"></param>
		/// <param name="组合元素初始值获取代码"></param>
		/// <returns></returns>
		internal __可停止计数遍历结果组合操作<T, T1> 获取部分结果<T1>(Action<int, T, 遍历状态, T1> 执行代码, Func<T1> 组合元素初始值获取代码)
		{
			return new __可停止计数遍历结果组合操作<T, T1>(this, 执行代码, 组合元素初始值获取代码);
		}

		/// <summary>
		/// 开始从多少开始遍历
		/// </summary>
		/// <param name="起始值"></param>
		/// <returns></returns>
		public __计数遍历到操作<T> 从(int 起始值)
		{
			this._起始 = 起始值;
			return new __计数遍历到操作<T>(this);
		}
	}

	public class __计数遍历结果组合操作<T, T1>
	{
		private __计数遍历操作<T> _计数遍历操作;
		private Action<int, T, T1> _遍历执行代码;
		private Func<T1> _组合元素初始值获取代码;

		internal __计数遍历结果组合操作(__计数遍历操作<T> 计数遍历操作, Action<int, T, T1> 遍历执行代码, Func<T1> 组合元素初始值获取代码)
		{
			this._计数遍历操作 = 计数遍历操作;
			this._遍历执行代码 = 遍历执行代码;
			this._组合元素初始值获取代码 = 组合元素初始值获取代码;
		}

		/// <summary>
		/// 再获取子线程的所有遍历值共同组合之后自动执行组合之后的结果组合代码
		/// </summary>
		/// <param name="结果组合代码"></param>
		/// <returns></returns>
		public 倒数等待 再对每个部分结果执行(Action<T1> 结果组合代码)
		{
			// Only the fetcher is checked here; _起始, _结束 and _间隔 are read later inside the
			// background lambda.
			if (_计数遍历操作._集合获取代码 == null) { return new 倒数等待(0); }

			T1[] 结果组 = null;
			var 等待对象 = new 倒数等待(1, () =>
			{
				//最后一个线程减一的时候回调的方法
				if (结果组 != null)
				{
					foreach (var 结果 in 结果组)
					{
						结果组合代码(结果);
					}
				}
			});
			异步.执行(() =>
			{
				try
				{
					var 集合 = _计数遍历操作._集合获取代码();
					if (集合 == null) { return; }
					var c = Environment.ProcessorCount;
					if (c == 1) { c = c + 1; }//如果核心线程只有1个。我们独立出一个arraySegment线程启动
					//查找可用线程，使用索引段把线程能力推到最大
					IList<T> 数据;
					//尝试切割目标集合成可操作对象
					if (集合 is IList<T>) { 数据 = (IList<T>)集合; }
					else { 数据 = 集合.OfType<T>().ToList(); }
					if (数据 == null) { return; }
					// Unlike the uncounted combine, the index range comes from the shared count
					// operation, so each accumulator covers only indices that fall inside the
					// configured range.
					var 所有部分索引 = 动态索引生成器.按条件(_计数遍历操作._起始, _计数遍历操作._结束, _计数遍历操作._间隔).分成(c).部份();
					if (所有部分索引 == null) { return; }

					等待对象.加(所有部分索引.Length);//分割后修改计数

					//每个线程包装自己需要遍历的成员副本
					var funs = new Action[所有部分索引.Length];
					结果组 = new T1[所有部分索引.Length];
					for (int i = 0; i < funs.Length; i++)
					{
						var 当前数据索引 = i;
						// Runs on the background lambda before any part is started, so every slot
						// is filled before its part reads it.
						结果组[当前数据索引] = _组合元素初始值获取代码();
						funs[i] = () =>
						{
							try
							{
								int index;
								//提取索引段里的所有索引，直到被用完
								while (所有部分索引[当前数据索引].下一个索引(out index))
								{ _遍历执行代码(index, 数据[index], 结果组[当前数据索引]); }
							}
							finally { 等待对象.减一(); }
						};
					}
					//执行每个索引段句柄
					异步.执行(funs);
				}
				finally { 等待对象.减一(); }
			});
			return 等待对象;
		}
	}

	public class __可停止计数遍历结果组合操作<T, T1>
	{
		private __计数遍历操作<T> _计数遍历操作;
		private Action<int, T, 遍历状态, T1> _遍历执行代码;
		private Func<T1> _组合元素初始值获取代码;

		internal __可停止计数遍历结果组合操作(__计数遍历操作<T> 计数遍历操作, Action<int, T, 遍历状态, T1> 遍历执行代码, Func<T1> 组合元素初始值获取代码)
		{
			this._计数遍历操作 = 计数遍历操作;
			this._遍历执行代码 = 遍历执行代码;
			this._组合元素初始值获取代码 = 组合元素初始值获取代码;
		}

		/// <summary>
		/// 再获取子线程的所有遍历值共同组合之后自动执行组合之后的结果组合代码
		/// </summary>
		/// <param name="结果组合代码"></param>
		/// <returns></returns>
		public 倒数等待 再对每个部分结果执行(Action<T1> 结果组合代码)
		{
			if (_计数遍历操作._集合获取代码 == null) { return new 倒数等待(0); }

			T1[] 结果组 = null;
			var 等待对象 = new 倒数等待(1, () =>
			{
				//等待子线程结束之后执行合作组合代码
				if (结果组 != null)
				{
					foreach (var 结果 in 结果组)
					{
						结果组合代码(结果);
					}
				}
			});

			异步.执行(() =>
			{
				try
				{
					var 集合 = _计数遍历操作._集合获取代码();
					if (集合 == null) { return; }
					var c = Environment.ProcessorCount;
					if (c == 1) { c = c + 1; }//如果核心线程只有1个。我们独立出一个arraySegment线程启动
					//提取所有线程提供的索引
					IList<T> 数据;
					//尝试切割目标集合成可操作对象
					if (集合 is IList<T>) { 数据 = (IList<T>)集合; }
					else { 数据 = 集合.OfType<T>().ToList(); }
					if (数据 == null) { return; }
					var 所有部分索引 = 动态索引生成器.按条件(_计数遍历操作._起始, _计数遍历操作._结束, _计数遍历操作._间隔).分成(c).部份();
					if (所有部分索引 == null) { return; }

					//生成用于遍历的状态对象
					var 状态 = new 遍历状态();

					等待对象.加(所有部分索引.Length);//分割后修改计数

					//每个线程包装自己需要遍历的成员副本
					var funs = new Action[所有部分索引.Length];
					结果组 = new T1[所有部分索引.Length];
					for (int i = 0; i < funs.Length; i++)
					{
						var 当前数据索引 = i;
						结果组[当前数据索引] = _组合元素初始值获取代码();
						funs[i] = () =>
						{
							try
							{
								int index;
								//提取索引段里的所有索引，直到被用完
								while (所有部分索引[当前数据索引].下一个索引(out index))
								{
									// The stop flag is shared across parts while each accumulator
									// is per part, and the check follows the update.
									_遍历执行代码(index, 数据[index], 状态, 结果组[当前数据索引]);
									//检查状态结果
									if (状态.要求停止) { return; }
								}
							}
							finally { 等待对象.减一(); }
						};
					}
					异步.执行(funs);
				}
				finally { 等待对象.减一(); }
			});
			return 等待对象;
		}
	}

	public class 计数遍历到操作<T>
	{
		private 计数遍历操作<T> _对象;

		internal 计数遍历到操作(计数遍历操作<T> 对象)
		{
			this._对象 = 对象;
		}

		public 计数遍历间隔操作<T> 到(int 结束值)
		{
			// Sets the exclusive end on the shared operation and moves the chain on to the step
			// stage.
			this._对象._结束 = 结束值;
			return new 计数遍历间隔操作<T>(this._对象);
		}
	}

	public class __计数遍历到操作<T>
	{
		private __计数遍历操作<T> _对象;

		internal __计数遍历到操作(__计数遍历操作<T> 对象)
		{
			this._对象 = 对象;
		}

		public __计数遍历间隔操作<T> 到(int 结束值)
		{
			this._对象._结束 = 结束值;
			return new __计数遍历间隔操作<T>(this._对象);
		}
	}

	public class 计数遍历间隔操作<T>
	{
		private 计数遍历操作<T> _对象;

		internal 计数遍历间隔操作(计数遍历操作<T> 对象)
		{
			this._对象 = 对象;
		}

		public 计数遍历执行操作<T> 每隔(int 间隔值)
		{
			// Last setter in the chain. The returned object only offers 执行, so the range can no
			// longer be changed through it.
			this._对象._间隔 = 间隔值;
			return new 计数遍历执行操作<T>(this._对象);
		}
	}

	public class __计数遍历间隔操作<T>
	{
		private __计数遍历操作<T> _对象;

		internal __计数遍历间隔操作(__计数遍历操作<T> 对象)
		{
			this._对象 = 对象;
		}

		public __计数遍历执行操作<T> 每隔(int 间隔值)
		{
			this._对象._间隔 = 间隔值;
			return new __计数遍历执行操作<T>(this._对象);
		}
	}

	public class 计数遍历执行操作<T>
	{
		private 计数遍历操作<T> _对象;

		internal 计数遍历执行操作(计数遍历操作<T> 对象)
		{
			this._对象 = 对象;
		}

		/// <summary>
		/// Runs on the calling thread and returns when the range is exhausted or a stop is
		/// requested.
		/// </summary>
		public void 执行(Action<int, T> 执行代码)
		{
			this._对象.执行(执行代码);
		}

		public void 执行(Action<int, T, 遍历状态> 执行代码)
		{
			this._对象.执行(执行代码);
		}
	}

	public class __计数遍历执行操作<T>
	{
		private __计数遍历操作<T> _对象;

		internal __计数遍历执行操作(__计数遍历操作<T> 对象)
		{
			this._对象 = 对象;
		}

		/// <summary>
		/// Returns the 倒数等待 from the underlying operation without waiting on it.
		/// </summary>
		public 倒数等待 执行(Action<int, T> 执行代码)
		{
			return this._对象.执行(执行代码);
		}

		public 倒数等待 执行(Action<int, T, 遍历状态> 执行代码)
		{
			return this._对象.执行(执行代码);
		}

		/// <summary>
		/// The only public route to the internal 获取部分结果, reachable only after 从, 到 and 每隔 have set
		/// the range.
		/// </summary>
		public __计数遍历结果组合操作<T, T1> 获取部分结果<T1>(Action<int, T, T1> 执行代码, Func<T1> 组合元素初始值获取代码)
		{
			return this._对象.获取部分结果(执行代码, 组合元素初始值获取代码);
		}

		public __可停止计数遍历结果组合操作<T, T1> 获取部分结果<T1>(Action<int, T, 遍历状态, T1> 执行代码, Func<T1> 组合元素初始值获取代码)
		{
			return this._对象.获取部分结果(执行代码, 组合元素初始值获取代码);
		}
	}

	/// <summary>
	/// 用于定义一个锁对象来配合使用异步锁
	/// </summary>
	public class 锁
	{
		/// <summary>
		/// 内部锁对象
		/// </summary>
		internal object _锁对象 = new object();

		public 锁() { }

		/// <summary>
		/// Passing an existing object makes this 锁 exclude plain lock statements on that same
		/// object.
		/// </summary>
		public 锁(object 锁对象) { _锁对象 = 锁对象; }

		/// <summary>
		/// 使用此锁对象来锁住一段代码
		/// </summary>
		/// <param name="代码"></param>
		public void 锁住代码(Action 代码)
		{
			// The lock statement releases _锁对象 on leaving the block, even when 代码 throws.
			lock (_锁对象) { 代码(); }
		}

		/// <summary>
		/// 使用一个锁和另外一个锁来定义一个拥有多个锁的锁集合
		/// 此类型锁集合用于异步锁定执行所有锁列表
		/// </summary>
		/// <param name="锁"></param>
		/// <returns></returns>
		public 锁集合 和(锁 锁) { return new 锁集合(this, 锁); }
	}

	public class __锁
	{
		/// <summary>
		/// _锁对象 is taken only inside the action given to 异步.可等待执行, when that action runs, not
		/// during this call.
		/// </summary>
		public 倒数等待 __锁住代码(Action 代码)
		{
			//使用外壳函数进行异步执行
			return 异步.可等待执行(() => { lock (_锁对象) { 代码(); } });
		}

		public __锁集合 和(__锁 锁)
		{
			return new __锁集合(this, 锁);
		}

		internal object _锁对象 = new object();
	}

	/// <summary>
	/// 拥有多个锁的锁集合
	/// 此类型锁集合用于异步锁定执行所有锁列表
	/// </summary>
	public class 锁集合
	{
		/// <summary>
		/// Order matters: 一起锁住代码 takes the last lock added first and the first lock added last.
		/// </summary>
		private List<锁> _锁对象列表 = new List<锁>();


		internal 锁集合(锁 锁1, 锁 锁2)
		{
			//收集锁列表
			this._锁对象列表.Add(锁1);
			this._锁对象列表.Add(锁2);
		}

		/// <summary>
		/// Appends to and returns this same object, so chained 和 calls build one list.
		/// </summary>
		public 锁集合 和(锁 锁)
		{
			this._锁对象列表.Add(锁);
			return this;
		}

		public void 一起锁住代码(Action 代码)
		{
			if (_锁对象列表.Count == 0) { return; }
			var funs = new Action[_锁对象列表.Count];
			// Each funs[i] locks item i and then calls funs[i-1], while funs[0] locks item 0 and
			// runs 代码. For [A, B, C], calling funs[2] takes C, then B, then A, runs 代码, and
			// releases them in reverse.
			funs[0] = () =>
			{
				lock (_锁对象列表[0]._锁对象)
				{ 代码(); }
			};
			for (int i = 1; i < _锁对象列表.Count; i++)
			{
				var 锁对象 = _锁对象列表[i]._锁对象;
				// Computed per iteration so each closure calls its own predecessor rather than a
				// shared loop variable.
				var 上一个 = i - 1;
				funs[i] = () =>
				{
					lock (锁对象)
					{ funs[上一个](); }
				};
			}
			// Calling only the outermost action is enough, since it reaches every other action
			// through the chain.
			funs[funs.Length - 1]();
		}
	}

	public class __锁集合
	{
		private List<__锁> _锁对象列表 = new List<__锁>();

		internal __锁集合(__锁 锁1, __锁 锁2)
		{
			//收集锁列表
			this._锁对象列表.Add(锁1);
			this._锁对象列表.Add(锁2);
		}

		public __锁集合 和(__锁 锁)
		{
			this._锁对象列表.Add(锁);
			return this;
		}

		public 倒数等待 一起锁住代码(Action 代码)
		{
			if (_锁对象列表.Count == 0) { return new 倒数等待(0); }
			var funs = new Action[_锁对象列表.Count];
			// Builds the same nested chain as 锁集合, but hands the outermost action to 异步.可等待执行 and
			// returns its 倒数等待 instead of running it here.
			funs[0] = () =>
			{
				lock (_锁对象列表[0]._锁对象)
				{ 代码(); }
			};
			for (int i = 1; i < _锁对象列表.Count; i++)
			{
				// Lock objects for items 1 onward are read while the chain is built, while item
				// 0's object is read only when funs[0] runs.
				var 锁对象 = _锁对象列表[i]._锁对象;
				var 上一个 = i - 1;
				funs[i] = () =>
				{
					lock (锁对象)
					{ funs[上一个](); }
				};
			}
			//使用外壳函数进行异步执行
			return 异步.可等待执行(funs[funs.Length - 1]);
		}
	}
}
