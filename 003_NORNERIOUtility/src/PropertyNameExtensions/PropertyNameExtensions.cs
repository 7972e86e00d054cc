using System;
using System.Linq.Expressions;

namespace NORNERIO.Utility.PropertyNameExtensions
{
    public static class PropertyNameExtensions
    {
        /// <summary>
        /// Name of the member that func reads, so () => x.Name gives "Name".
        /// </summary>
        public static string PropertyName(this object self, Expression<Func<object>> func)
        {
            return GetMember(func).Member.Name;
        }

        /// <summary>
        /// Name and type of the member that func reads.
        /// </summary>
        public static Tuple<string, Type> PropertyNameType(this object self, Expression<Func<object>> func)
        {
            MemberExpression member = GetMember(func);
            return Tuple.Create(member.Member.Name, member.Type);
        }

        private static MemberExpression GetMember(Expression<Func<object>> func)
        {
            // A value-type member arrives boxed inside a Convert.
            Expression body = func.Body;
            UnaryExpression convert = body as UnaryExpression;
            if (convert != null && body.NodeType == ExpressionType.Convert)
                body = convert.Operand;
            return (MemberExpression)body;
        }
    }
}
