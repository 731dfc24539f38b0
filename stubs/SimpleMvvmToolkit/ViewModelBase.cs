// Replacement for the SimpleMvvmToolkit package, which no registry serves: the view model base
// and command that MainWindowViewModel uses.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace SimpleMvvmToolkit
{
    public abstract class ViewModelBase<TViewModel> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the name of the property the expression reads,
        /// as in NotifyPropertyChanged(x => x.Prop).
        /// </summary>
        protected void NotifyPropertyChanged(Expression<Func<TViewModel, object>> property)
        {
            Expression body = property.Body;
            // A value-type property is boxed to object, which wraps the member in a Convert.
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression)body).Member.Name));
        }
    }
}
