/*
 * Base for bindable models: OnPropertyChanged raises PropertyChanged for the given name, or for
 * all properties when the name is null.
 */
using System.ComponentModel;
namespace PhotoBucket.Model
{
    public class NotifiedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
