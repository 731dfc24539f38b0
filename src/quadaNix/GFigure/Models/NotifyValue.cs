using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace quadaNix.GFigure.Models
{
    /// <summary>One value of a DSP module, bound to the controls that show it.</summary>
    public class NotifyValue<T> : INotifyPropertyChanged, IParamValue
    {
        private T value;

        public NotifyValue(T value)
        {
            this.value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Setting a new value tells the controls and hands the value on to the device.</summary>
        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                OnPropertyChanged();
                ((IParamValue)this).Changed?.Invoke(value);
            }
        }

        public void OnPropertyChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        Action<object> IParamValue.Changed { get; set; }

        void IParamValue.Apply(object newValue)
        {
            value = (T)Convert.ChangeType(newValue, typeof(T), CultureInfo.InvariantCulture);
            OnPropertyChanged();
        }
    }

    internal interface IParamValue
    {
        /// <summary>Called with the new value when Value is set to one.</summary>
        Action<object> Changed { get; set; }

        /// <summary>Takes a value from the device: the controls hear of it, the device does not.</summary>
        void Apply(object value);
    }
}
