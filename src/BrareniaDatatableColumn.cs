/*
 * Holds the column model for the generic data table. Each column pairs a label, a type and a
 * sortable flag with an expression that selects a value from a row. The expression is compiled on
 * first use and cached. Sort events carry the column together with the chosen direction, and an
 * extension method pulls out the member that such an expression names.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Linq.Expressions;

namespace MireVel;

public class cBrareniaDatatableColumn<TTableItem>
{
    #region Internal 
    /// <summary>
    /// This is the cache behind CompiledField. It is filled on the first read of CompiledField and
    /// kept from then on.
    /// </summary>
    private Func<TTableItem, object> compiledField;
    #endregion

    public string label { get; set; }
    public string Type { get; set; }
    public bool Sortable { get; set; }

    public Expression<Func<TTableItem, object>> Field { get; set; }
    /// <summary>
    /// Gets the property value as compiled
    /// </summary>
    internal Func<TTableItem, object> CompiledField => compiledField ?? (compiledField = Field.Compile());
}

public class cImage
{
    public string src { get; set; } = "";
    public string alt { get; set; } = "";
}

public class DataTableSortEventArgs<TTableItem> 
{
    public string SortDirection { get; }
    public cBrareniaDatatableColumn<TTableItem> Item { get; }

    public DataTableSortEventArgs(string sortDirection, cBrareniaDatatableColumn<TTableItem> item)
    {
        SortDirection = sortDirection;
        Item = item;
    }
}

internal static class Extensions
{
    public static System.Reflection.MemberInfo GetPropertyMemberInfo<T>(this Expression<Func<T, object>> expression)
    {
        if (expression == null)
        {
            return null;
        }
        if (expression.Body is MemberExpression memberExpression)
        {
            return memberExpression.Member;
        }
        // Boxing a value-type member to object wraps the member access in a Convert node, so the
        // member is read from the operand. For example, x => x.Age with an int Age arrives this
        // way.
        if (expression.Body is UnaryExpression unaryExpression && unaryExpression.Operand is MemberExpression operand)
        {
            return operand.Member;
        }

        return null;
    }
}
