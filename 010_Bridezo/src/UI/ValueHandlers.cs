using System;

namespace Bridezo.UI
{
    /// <summary>
    /// Delegate to get a property's value.
    /// </summary>
    public delegate T ValueGetterDelegate<C, T>(C obj) where C : IPropertyObject;

    /// <summary>
    /// Delegate to set a property's value.
    /// </summary>
    public delegate void ValueSetterDelegate<C, T>(C obj, T value) where C :
    IPropertyObject;
}
