/*
 * Base for behaviors that need the object they are attached to: it keeps that object in
 * AssociatedObject while attached and makes the behavior's own BindingContext follow the object's,
 * so bindings set on the behavior resolve against the same view model.
 */
using System;
using Xamarin.Forms;

namespace SELRIREN.Behavior
{
    public class BehaviorBase<T> : Xamarin.Forms.Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;

            // The context is copied only when one is already set; later changes arrive through the
            // event handler subscribed below.
            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }

            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
