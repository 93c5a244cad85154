using System;
using System.Collections.Generic;
using Bridezo.Controls;

namespace Bridezo.Windows.Styles
{
    /// <summary>
    /// Styles by control class and by style name, for a control and the controls it holds.
    /// </summary>
    public class StyleDictionary
    {
        private readonly Dictionary<object, Style> styles = new Dictionary<object, Style>();

        public void SetClass<TControl>( Style style ) where TControl : Control
        {
            styles[ typeof( TControl ) ] = style;
        }

        public void SetStyle( string styleName, Style style )
        {
            styles[ styleName ] = style;
        }

        /// <summary>
        /// Sets the style for the style name it carries.
        /// </summary>
        public void SetNamed( LabelStyle style )
        {
            SetStyle( style.Name, style );
        }

        /// <summary>
        /// The style for the control's style name, else for its class or the nearest base class.
        /// </summary>
        public Style Find( Control control )
        {
            Style style;
            if ( control.StyleName != null && styles.TryGetValue( control.StyleName, out style ) )
                return style;
            for ( Type type = control.GetType(); type != null; type = type.BaseType )
            {
                if ( styles.TryGetValue( type, out style ) )
                    return style;
            }
            return null;
        }
    }
}
