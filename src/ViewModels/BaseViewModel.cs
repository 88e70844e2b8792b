/*
 * Base for view models that raise PropertyChanged only when a property's value really changes.
 * Title and IsBusy send their setters through SetProperty, which compares, stores, runs an
 * optional callback, then raises the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace evneno.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
  

        private string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }


        private bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
     
  
        /// <summary>
        /// Equal values return false with no event. For example, IsBusy starts false, so setting it
        /// to false does nothing, while setting it to true raises PropertyChanged with "IsBusy".
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
             [CallerMemberName]string propertyName = "",
             Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is copied to a local first, so a handler removed after the null check
            // cannot be invoked as null.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
