/*
 * Extension methods that join two predicate expressions with OrElse or AndAlso. The result is a
 * single expression tree, not compiled delegates.
 */
using System;
using System.Linq.Expressions;

namespace TalnoLor
{
    static class csFilter
    {
        internal static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return combine(left, right, Expression.OrElse);
        }

        internal static Expression<Func<T, bool>> AndAlso<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return combine(left, right, Expression.AndAlso);
        }

        // both bodies over one parameter, so that LINQ to Entities can translate the result
        private static Expression<Func<T, bool>> combine<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right, Func<Expression, Expression, BinaryExpression> join)
        {
            // The left lambda's parameter is reused, and every use of the right lambda's parameter
            // is swapped for it. For example, x => x.A > 1 and y => y.B give x => x.A > 1 || x.B.
            var parameter = left.Parameters[0];
            var rightBody = new ParameterSwap(right.Parameters[0], parameter).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(join(left.Body, rightBody), parameter);
        }

        private class ParameterSwap : ExpressionVisitor
        {
            private readonly ParameterExpression from, to;
            internal ParameterSwap(ParameterExpression from, ParameterExpression to) { this.from = from; this.to = to; }
            /// <summary>
            /// Only the exact right-hand parameter node is replaced; all other parameter nodes stay
            /// as they are.
            /// </summary>
            protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : base.VisitParameter(node);
        }
    }
}
