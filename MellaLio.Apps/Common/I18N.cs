/*
 * Holds the app's French user-interface texts as static readonly strings, grouped by screen. The
 * groups cover generic dialog words and errors, login, disclaimer, menu, contact-change results,
 * password advice, loan product labels, messages, code sending and profile.
 * ServiceReferenceBuilder takes its alert title, close button, no-connection and timeout texts
 * from here. PasswordValidation builds its advice list from the PasswordValidation_ entries. Some
 * entries are composite format strings whose {0} must be filled through string.Format before
 * display.
 */
namespace MellaLio.Apps.Common
{
    /// <summary>
    /// The values are static readonly fields rather than const, so they are read from this class at
    /// run time. They cannot serve as attribute arguments or switch case labels, which need
    /// compile-time constants.
    /// </summary>
    public static class I18N
    {
		#region Message générique

		public static readonly string Error = "Erreur";
		public static readonly string Alert = "Alerte";
		/// <summary>
		/// Info is the title and Close the only button of the no-connection and timeout alerts
		/// raised by ServiceReferenceBuilder.
		/// </summary>
		public static readonly string Info = "Info";
		public static readonly string Ok = "Ok";
		public static readonly string Cancel = "Annuler";
		public static readonly string Close = "Fermer";
		public static readonly string Yes = "Oui";
		public static readonly string No = "Non";
		public static readonly string Confirm = "Confirmer";

		/// <summary>
		/// The \n inside these texts is a real line break, so dialogs show each of them on two
		/// lines.
		/// </summary>
		public static readonly string NoAction = "Aucune action possible !\nVeuillez prendre contact avec votre partenaire de crédit";
		public static readonly string NoConnection = "Aucune connexion internet détectée";

		/// <summary>
		/// Body of the alert ServiceReferenceBuilder shows when a request ends in a
		/// TimeoutException or TaskCanceledException, which is how HttpClient reports its time
		/// limit.
		/// </summary>
		public static readonly string Timeout = "Le serveur est temporairement inaccessible.\nVeuillez réessayer plus tard.";
		public static readonly string ContactPartner = "Veuillez prendre contact avec votre partenaire de crédit";

		public static readonly string DeleteAccount_Title = "Supprimer votre compte";
		public static readonly string DeleteAccount = "En supprimant votre compte, vous n'aurez plus aucune possibilité d'accéder à vos données sans faire une nouvelle demande auprès de votre partenaire.\nSouhaitez-vous poursuivre et supprimer votre compte ?";
		public static readonly string DeleteAccount_Success = "Votre compte a été supprimé.\n";

		/// <summary>
		/// {0} takes the loan number through string.Format; for example 12345 gives "Mon crédit
		/// n°12345".
		/// </summary>
		public static readonly string MyLoanFormat = "Mon crédit n°{0}";
		public static readonly string MyLoanNumberFormat = "N° de crédit {0}";

		#endregion

		#region Login

		public static readonly string Id = "Nom d'utilisateur";
        public static readonly string Password = "Mot de passe";
        public static readonly string BtnLogin = "Connexion";
        public static readonly string BtnForgetPassword = "Mot de passe oublié ?";

        #endregion

		#region Disclaimer

		public static readonly string Disclaimer_Title = "Mentions légales";
		public static readonly string Disclaimer_Accept = "J'accepte";

		/// <summary>
		/// One string in which \n\n separates three paragraphs, so it displays with paragraph
		/// breaks without any markup.
		/// </summary>
		public static readonly string Disclaimer_Last = "Attention, la DORSALIO ne communiquera jamais sur vos accès par email mais seulement à travers l’application. Soyez attentif aux éventuelles tentatives frauduleuses d’hameçonnage par email.\n\nVous êtes responsable de vos accès, de la qualité de votre mot de passe et de la protection de votre smartphone. Ne communiquez jamais vos accès à quelqu’un d’autre.\n\nEn utilisant cette application vous confirmez avoir préalablement donné votre consentement explicite sur l’exploitation de vos données à caractère personnel et autres données liées à votre dossier DORSALIO lors de la remise des accès. Les conditions générales et la police vie privée sont également reprises dans l’application.";

		#endregion

		#region Menu

		public static readonly string Menu_Logout = "Se déconnecter";
		public static readonly string Menu_Disclaimer = "Mentions légales";

		#endregion

		#region

		public static readonly string ChangePassword_Success = "Changement de mot de passe réussi. Veuillez vous identifier à nouveau";
		public static readonly string ChangeMail_Success = "Changement de mail réussi";
		public static readonly string ChangePhone_Success = "Changement de numéro de téléphone réussi";

		public static readonly string ChangePassword_MaxTryAttempt = "Trop d'erreurs. Vous devez vous identifier à nouveau.";
		public static readonly string ChangeMail_MaxTryAttempt = "Trop d'erreurs. Retour à la page accueil.";
		public static readonly string ChangePhone_MaxTryAttempt = "Trop d'erreurs. Retour à la page accueil.";

		#endregion

        #region Password validation

		public static readonly string DownloadFailed = "Impossible de récupérer le fichier";
		public static readonly string PasswordValidation_NewPasswordRequired = "Pour votre sécurité, il vous est demandé de changer votre mot de passe";
        /// <summary>
        /// PasswordValidation.IsSimilar hands this text back as the only advice when the new
        /// password is within the edit-distance limit of the old one.
        /// </summary>
        public static readonly string PasswordValidation_IsSimilar = "Le nouveau mot de passe ressemble trop à l’ancien";

        /// <summary>
        /// {0} receives the advice text, which starts on its own line because of the \n that
        /// precedes it.
        /// </summary>
        public static readonly string PasswordValidation_AdvicesFormat = "Conseils, utilisez :\n{0}";
        /// <summary>
        /// PasswordQuality formats this with its MinLength of 6, producing "6 caractères au
        /// minimum".
        /// </summary>
        public static readonly string PasswordValidation_MinLength_Format = "{0} caractères au minimum";
        public static readonly string PasswordValidation_Lower = "Au moins une minuscule";
        public static readonly string PasswordValidation_Upper = "Au moins une majuscule";
        public static readonly string PasswordValidation_Digit = "Au moins un nombre";
        /// <summary>
        /// The matching check counts any character outside ASCII letters and digits. Accented
        /// letters, spaces and symbols therefore all satisfy this advice.
        /// </summary>
        public static readonly string PasswordValidation_Special = "Au moins un caratère spécial ou accentué";
        public static readonly string PasswordValidation_Distinct = "Des caractères distincts";

		public static readonly string PasswordValidation_BothNotEqual = "La confirmation du mot de passe est incorrecte";

		#endregion

		#region Produit

		public static readonly string Produit_MonthlyPayment = "Paiement mensuel";
		public static readonly string Produit_NextFirstMonthlyPayment = "Prochaine mensualité";
		public static readonly string Produit_NextSecondMonthlyPayment = "Mensualité suivante";
		public static readonly string Produit_NextMonthlyPayment = "Prochaines mensualités";

		public static readonly string Produit_OperationType = "Versements et libération de fonds";

		#endregion

		#region Message

		public static readonly string Message_ReadMessageFailed = "Impossible de récupérer le contenu du message. Veuillez essayer plus tard.";
		public static readonly string Message_NoMessage = "Impossible de récupérer le contenu du message. Veuillez essayer plus tard.";

		#endregion

		#region Outils

		public static readonly string Outils_SendCode = "Code envoyé";
		public static readonly string Outils_CodeReceived = "Entrez le code reçu :";

		#endregion

		#region Profil

		public static readonly string Profil_TitreBienIntegre = "Vous venez d'emménager dans votre logement ?";
		public static readonly string Profil_TexteBienIntegre = "Signalez-le nous en cliquant sur « J’ai emménagé dans mon logement ». Dans ce cas, tout nouveau courrier vous sera envoyé à l’adresse du bien qui fait l’objet du prêt. ";
		public static readonly string Profil_BtnBienIntegre = "J’ai emménagé dans mon logement";
		public static readonly string Profil_BtnBienIntegre_Confirm = "A l'aide de ce bouton, vous informez la DORSALIO que vous avez emménagé dans votre logement.\nA partir de ce jour, tout le courrier relatif à votre dossier sera envoyé à cette nouvelle adresse.";

		#endregion
	}
}
