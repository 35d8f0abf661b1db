using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Telbezo.Palplus.Integration.Driver.Controls
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for a property named by an expression.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the property of the expression, e.g. () => Title.
        /// </summary>
        /// <param name="propertyExpression">An expression naming a member.</param>
        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var member = propertyExpression.Body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property.", "propertyExpression");
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(member.Member.Name));
            }
        }
    }
}
