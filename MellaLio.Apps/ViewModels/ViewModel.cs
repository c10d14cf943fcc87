/*
 * Pages bind to subclasses and listen on PropertyChanged. SetProperty is the one path that both
 * stores a field and raises the notice, and it does so only on a real change. The navigation
 * methods forward to delegates set from outside and give false while those are unset, so a view
 * model still works without navigating. Alerts skip the delegates and go straight to the
 * application's main page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    /// <summary>
    /// Base of every view model: change notices, and navigation and alerts through the delegates
    /// that its page hands in.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Navigation delegates

        /// <summary>
        /// The Type names the view model to show, and the Func builds it. The bool is whatever the
        /// delegate reports.
        /// </summary>
        public Func<Type, Func<object>, Task<bool>> NavigateToViewModelDelegate { get; set; }
        public Func<Task<bool>> NavigateBackDelegate { get; set; }

        #endregion

        /// <summary>
        /// Does nothing and completes at once; a subclass overrides it for asynchronous setup.
        /// </summary>
        public virtual Task InitializeAsync()
        {
            return Task.FromResult(true);
        }

        #region Property changes

        protected bool SetProperty<T>(ref T backingStore, T value, Action<T> onChanged = null, [CallerMemberName] string propertyName = "")
        {
            // An equal value returns false with no store, no callback and no notice, so setting
            // the same value twice raises only one event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // The callback runs after the store but before PropertyChanged, so both see the new
            // value.
            onChanged?.Invoke(value);
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Lets a setter pass the property name itself; no callback is run.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, string propertyName)
        {
            return SetProperty(ref backingStore, value, null, propertyName);
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Navigation

        public Task<bool> NavigateToViewModel<TViewModel>() where TViewModel : ViewModel, new()
        {
            return NavigateToViewModel(typeof(TViewModel));
        }

        public Task<bool> NavigateToViewModel(Type tViewModel)
        {
            // The factory uses Activator.CreateInstance, so the type needs a public parameterless
            // constructor. With no delegate set, or when the delegate returns null, nothing
            // happens and the task gives false.
            return NavigateToViewModelDelegate?.Invoke(tViewModel, () => Activator.CreateInstance(tViewModel)) ?? Task.FromResult(false);
        }

        public Task<bool> NavigateBack()
        {
            return NavigateBackDelegate?.Invoke() ?? Task.FromResult(false);
        }

        #endregion

        #region Alerts

        public Task DisplayAlert(string title, string message, string cancel)
        {
            // Always shown on Application.Current.MainPage, whichever page this view model is
            // bound to.
            return Application.Current.MainPage.DisplayAlert(title, message, cancel);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }

        #endregion
    }
}
