using Bridezo.UI;
using System;

namespace Bridezo.Controls.Interfaces
{
    /// <summary>
    /// Interface to support the form services 
    /// </summary>
    public interface IForm
    {
        /// <summary>
        /// Shows the form.
        /// </summary>
        void Show();

        /// <summary>
        /// Shows the form.
        /// </summary>
        /// <param name="mode">The transition mode.</param>
        void Show(TransitionMask mode);

        /// <summary>
        /// Hides the form.
        /// </summary>
        void Hide();

        /// <summary>
        /// Hides the form.
        /// </summary>
        /// <param name="mode">The transition mode.</param>
        void Hide(TransitionMask mode);

        /// <summary>
        /// Occurs when the form is shown.
        /// </summary>
        event EventHandler Shown;

        /// <summary>
        /// Occurs when the form is hidden.
        /// </summary>
        event EventHandler Hidden;

        /// <summary>
        /// Occurs when the form is showing.
        /// </summary>
        event System.EventHandler Showing;

        /// <summary>
        /// Occurs when the form is hiding.
        /// </summary>
        event System.EventHandler Hiding;

    }
}
