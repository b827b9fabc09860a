/*
 * Combines several validation behaviors into one bindable IsValid flag: behaviors are registered
 * with Add and Remove, and each Update call validates them in order and publishes the combined
 * result through IsValid for bindings to observe.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace SELRIREN.Behavior
{
    public class ValidationGroupBehavior : Xamarin.Forms.Behavior<View>
    {
        public static readonly BindableProperty IsValidProperty =
               BindableProperty.Create(
                   nameof(IsValid),
                   typeof(bool),
                   typeof(ValidationGroupBehavior),
                   false,
                   BindingMode.OneWay);

        private IList<ValidationBehavior> _validationBehaviors;

        public ValidationGroupBehavior()
        {
            _validationBehaviors = new List<ValidationBehavior>();
        }

        public void Add(ValidationBehavior validationBehavior)
        {
            _validationBehaviors.Add(validationBehavior);
        }

        public void Remove(ValidationBehavior validationBehavior)
        {
            _validationBehaviors.Remove(validationBehavior);
        }

        public void Update()
        {
            bool newIsValid = true;

            // An empty group yields true. Because && short-circuits, once one Validate returns
            // false the remaining behaviors are not validated in that pass; with results true,
            // false, true only the first two run.
            foreach (var validationBehavior in _validationBehaviors)
            {

                newIsValid = newIsValid && validationBehavior.Validate();
            }

            IsValid = newIsValid;
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }
    }
}
