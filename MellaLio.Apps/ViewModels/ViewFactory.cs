/*
 * Maps each view model type to a page type. The page is built through its parameterless
 * constructor, and a fresh view model becomes its BindingContext. The one-type Create and
 * CreateAsPage go through the table, while the two-type overload bypasses it.
 */
using System;
using System.Collections.Generic;
using MellaLio.Apps.Views;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    /// <summary>
    /// Creates the page of a view model and binds the two.
    /// </summary>
    public static class ViewFactory
    {
        /// <summary>
        /// Keys are view model types. A type missing here makes Create throw KeyNotFoundException,
        /// and every page type listed needs a public parameterless constructor for Activator.
        /// </summary>
        private static readonly Dictionary<Type, Type> Views = new Dictionary<Type, Type>
        {
            { typeof(LoginViewModel), typeof(Login) },
            { typeof(DisclaimerViewModel), typeof(Disclaimer) },
            { typeof(MasterDetailPageViewModel), typeof(MasterDetailPageMain) },
            { typeof(IndexViewModel), typeof(Index) },
            { typeof(ProduitViewModel), typeof(ProduitPage) },
            { typeof(InfoProduitViewModel), typeof(InfoProduit) },
            { typeof(MessagesViewModel), typeof(Messages) },
            { typeof(OneMessageViewModel), typeof(OneMessage) },
            { typeof(DocumentDetailViewModel), typeof(DocumentDetail) },
            { typeof(ProfilViewModel), typeof(Profil) },
            { typeof(EditProfileViewModel), typeof(EditProfile) },
            { typeof(ConfirmPasswordViewModel), typeof(ConfirmPassword) },
            { typeof(EditPasswordViewModel), typeof(EditPassword) },
            { typeof(EditMailViewModel), typeof(EditMail) },
            { typeof(EditGSMViewModel), typeof(EditGSM) },
            { typeof(NotificationViewModel), typeof(Notifications) },
        };

        /// <summary>
        /// Skips the table: the caller names both types, so any page and view model pair works,
        /// even one that is not listed.
        /// </summary>
        public static Page Create<TView, TViewModel>() where TView : Page, new() where TViewModel : ViewModel, new()
        {
            return new TView { BindingContext = new TViewModel() };
        }

        /// <summary>
        /// Typed as Element, though the overload it calls always returns a Page, which is why
        /// CreateAsPage's cast succeeds.
        /// </summary>
        public static Element Create<TViewModel>() where TViewModel : ViewModel, new()
        {
            return Create(typeof(TViewModel), () => new TViewModel());
        }

        public static Page CreateAsPage<TViewModel>() where TViewModel : ViewModel, new()
        {
            return (Page)Create<TViewModel>();
        }

        public static Page Create(Type tViewModel, Func<ViewModel> viewModelFactory)
        {
            var page = (Page)Activator.CreateInstance(Views[tViewModel]);
            // The view model is built after the page, so the page's constructor runs with no
            // binding context yet.
            page.BindingContext = viewModelFactory();
            return page;
        }
    }
}
