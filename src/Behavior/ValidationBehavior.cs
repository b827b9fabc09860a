using System.Collections.Generic;
using System.ComponentModel;
using SELRIREN.Validators.Contracts;
using Xamarin.Forms;

namespace SELRIREN.Behavior
{
    /// <summary>
    /// Checks one property of the view it is attached to (PropertyName, for example "Text") with
    /// its Validators each time that property changes. The first failing check's message is shown
    /// through ErrorStyle, and the Group it belongs to recomputes the form's IsValid.
    /// </summary>
    public class ValidationBehavior : Xamarin.Forms.Behavior<View>
    {
        private View _view;
        private ValidationGroupBehavior _group;

        public string PropertyName { get; set; }

        public IList<IValidator> Validators { get; } = new List<IValidator>();

        public IErrorStyle ErrorStyle { get; set; }

        public ValidationGroupBehavior Group
        {
            get => _group;
            set
            {
                _group?.Remove(this);
                _group = value;
                _group?.Add(this);
            }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            bindable.PropertyChanged += OnPropertyChanged;
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.PropertyChanged -= OnPropertyChanged;
            _view = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != PropertyName)
                return;

            Validate();
            _group?.Update();
        }

        public bool Validate()
        {
            var value = _view.GetType().GetProperty(PropertyName)?.GetValue(_view) as string;

            foreach (var validator in Validators)
            {
                if (!validator.Check(value))
                {
                    ErrorStyle?.ShowError(_view, validator.Message);
                    return false;
                }
            }

            ErrorStyle?.RemoveError(_view);
            return true;
        }
    }
}
