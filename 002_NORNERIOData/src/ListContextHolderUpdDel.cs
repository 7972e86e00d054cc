/*
 * Extends the list-backed context holder with checks that an updated item, or every deleted item,
 * matches something in Store. The match rule is the caller-set FuncPredicate. Neither check
 * changes Store; the protected overloads return the matches they find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNERIO.Utility;

namespace NORNERIO.Data
{
	public class ListContextHolderUpdDel<T> :  ListContextHolder<T>, IContextHolderUpdDel<T>, IContextHolder<T> 
	where T : class
	{
		public ListContextHolderUpdDel(IQueryProvider<T> provider) : base(provider)
		{
			
		}
		
		public virtual void Update(T item)
		{
			// FuncPredicate must be set first; otherwise an ArgumentNullException is thrown with
			// no parameter name.
			if (FuncPredicate == null) throw new ArgumentNullException();
			Update(item, FuncPredicate);
		}	
		
		protected T Update(T item, Func<T, T, bool> funcPredicate)
		{
			// The predicate is called as (stored item, given item), and the first match wins.
			var st = Store.FirstOrDefault(GetFuncPredicate(item, funcPredicate));
			if (st == null)
				throw new ApplicationException("Объект не найден в репозитории!");
			return st;
		}
		
		protected Func<T, bool> GetFuncPredicate(T item, Func<T,T, bool> funcPredicate)
		{
			return (t) => funcPredicate(t, item);
		}
		
		public Func<T, T, bool> FuncPredicate { get; set; }
		
		
		public virtual void Delete(IEnumerable<T> items)
		{
			if (FuncPredicate == null) throw new ArgumentNullException();
			Delete(items, FuncPredicate);
		}
		
		protected IEnumerable<T> Delete (IEnumerable<T> items, Func<T, T, bool> funcPredicate)
		{
			//Если в списке items есть строки, не совпадающие со строками store, 
			//то возбуждается исключение с перечислением этих НЕсовпадающих строк
			var expr = items.Where(p=>!Store.Any(p2 => funcPredicate(p2,p)));
			
			// Example: for items A and B with only A in Store, the message contains B's ToString
			// text.
			if (expr.Count()>0) throw new ApplicationException(
						StringHelper.GetJoinedString(Environment.NewLine, expr.Select(t => t.ToString()).ToArray()));
			
			
			// The result is lazy, and the public Delete discards it.
			return Store.Where(p=>items.Any(p2 => funcPredicate(p, p2)));
		}
	}
}
