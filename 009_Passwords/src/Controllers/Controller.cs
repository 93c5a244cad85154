/*
 * Base for controllers that bind a view control to a model. Setting the view hooks the view's
 * Disposed event, and also its CommandRaised event if commands were registered. Setting the model
 * subscribes to its property-change notifications when the model supports them, then refreshes the
 * view. Subclasses fill the command table by overriding RegisterCommands, which the parameterless
 * constructor calls before the view is assigned. That order is needed because CommandRaised is
 * hooked only if the table already exists when the view is set. Disposing the view detaches the
 * controller and clears both view and model.
 */
namespace Passwords.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Bridezo.Controls;
using Bridezo.Windows;

    public abstract class Controller<V, M>
        where V : Control
    {
        private M model;
        private V view;

        /// <summary>
        /// Maps each command to its handler. It stays null until the first RegisterCommand call,
        /// which is why OnViewChanged and UnregisterCommand check for null.
        /// </summary>
        Dictionary<Bridezo.Windows.Command,EventHandler<Bridezo.Controls.CommandEventArgs>>registeredCommands;

        public Controller()
        {
            RegisterCommands();
        }

        public Controller(V view, M model)
            : this()
        {
            Initialize(view,model);
        }

        public M Model
        {
            get { return this.model; }
            set
            {
                // object.Equals handles M being a value type or null. Assigning an equal model
                // does nothing, so neither OnModelChanged nor UpdateView runs.
                if (!object.Equals(this.model, value))
                {
                    var old = this.model;
                    this.model = value;
                    OnModelChanged(old);
                }
            }
        }

        public V View
        {
            get { return this.view; }
            private set
            {
                if (this.view != value)
                {
                    var old = this.view;
                    this.view = value;
                    OnViewChanged(old);
                }
            }
        }

  
        public void RegisterCommand(Bridezo.Windows.Command command, EventHandler<CommandEventArgs> action)
        {
            if (registeredCommands == null)
            {
                registeredCommands = new Dictionary<Command, EventHandler<CommandEventArgs>>();

            }

            // The indexer replaces any handler already registered for the same command instead of
            // throwing on a duplicate.
            registeredCommands[command] = action;

        }

        public void UnregisterCommand(Bridezo.Windows.Command command)
        {
            if (registeredCommands != null)
            {
                registeredCommands.Remove(command);

            }

        }

        /// <summary>
        /// Runs from the base constructor, before the subclass constructor body, so overrides must
        /// not rely on state that the subclass constructor sets.
        /// </summary>
        protected virtual void RegisterCommands()
        {
            
        }

        private void Initialize(V view, M model)
        {
            
            // View is set before Model so that OnModelChanged finds a view and calls UpdateView on
            // it.
            this.View = view;
            this.Model = model;
            Initialize();
        }

        private void OnViewChanged(V oldView)
        {
            
            if (oldView != null)
            {
                oldView.Disposed -= OnViewDisposed;
                UninitializeView(oldView);
            }

            if (view != null)
            {
                view.Disposed += OnViewDisposed;
                
                // Hooked only when at least one command is registered by now. Once hooked,
                // commands registered later are also dispatched.
                if (registeredCommands != null)
                {
                    view.CommandRaised += OnCommandRaised;
                }

                InitializeView(view);
            }

        }

        private void OnViewDisposed(object sender, EventArgs e)
        {
            // Unhooks commands from the disposed view. Setting View to null runs OnViewChanged
            // with the old view, which unhooks Disposed and calls UninitializeView. Resetting
            // Model then unsubscribes from the model's notifications.
            view.CommandRaised -= OnCommandRaised;
            this.View = null;
            this.Model = default(M);
        }

        private void OnModelPropertyChangedInternal(object sender, PropertyChangedEventArgs e)
        {
            OnModelPropertyChanged(e.PropertyName);
        }

        protected virtual void OnModelChanged(M oldModel)
        {
            // The previous model is unsubscribed first, so a replaced model no longer drives this
            // controller.
            var oldInpc = oldModel as INotifyPropertyChanged;

            if (oldInpc != null)
            {
                oldInpc.PropertyChanged -= OnModelPropertyChangedInternal;
            }

            var inpc = model as INotifyPropertyChanged;

            if (inpc != null)
            {
                inpc.PropertyChanged += OnModelPropertyChangedInternal;
            }


            if (this.View != null)
            {
                UpdateView();
            }
        }

        protected virtual void OnModelPropertyChanged(string propertyName)
        {

        }

        protected virtual void Initialize()
        {

        }

        public virtual void UpdateModel()
        {

        }

        protected virtual void InitializeView(V view) {

        }

        public abstract void UpdateView();

        private void OnCommandRaised(object sender, CommandEventArgs e)
        {
            // Only Command instances are looked up; any other command object is ignored. The table
            // is non-null here because this handler is hooked only once the table exists.
            Command command = e.Command as Command;

            if (command != null)
            {
                EventHandler<CommandEventArgs> a;


                if (registeredCommands.TryGetValue(command, out a))
                {

                    a(sender, e);
                }
            }
        }

        protected virtual void UninitializeView(V view)
        {
        }
    }
}
