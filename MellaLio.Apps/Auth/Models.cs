/*
 * Request and result classes for the service calls, plus the data tree the service returns. Every
 * params class derives from BaseParams and every result from BaseResult, so each call carries
 * Guid, Id and Token, and each answer can carry Error and a new Token. AuthenticationResult and
 * AcceptanceDisclaimerResult both deliver the same MellaLioData tree. All members are plain
 * auto-properties with no checks, so unset values stay null, zero or false.
 */
using System;
using System.Collections.Generic;

namespace MellaLio.Auth.Models
{
    /// <summary>
    /// Sent with every call; ServiceReferenceBuilder sets these by reflection.
    /// </summary>
    public class BaseParams
    {
        /// <summary>
        /// Guid is a value type, so when it is never set it is Guid.Empty rather than null, unlike
        /// Id and Token.
        /// </summary>
        public Guid Guid { get; set; }
        public string Id { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// A non-blank Error is the service's refusal; a Token renews the stored one.
    /// </summary>
    public class BaseResult
    {
        public string Error { get; set; }
        public string Token { get; set; }
    }

    #region Params and results

    /// <summary>
    /// A params class with an empty body sends only the three inherited fields, and a result with
    /// an empty body returns only Error and Token.
    /// </summary>
    public class AuthenticationParams : BaseParams
    {
        public string Password { get; set; }
        public string Os { get; set; }
    }

    public class AuthenticationResult : BaseResult
    {
        /// <summary>
        /// These two flags are independent, and nothing here stops both from being true, so each
        /// one is read on its own.
        /// </summary>
        public bool ChangePasswordRequired { get; set; }
        public bool CodeRequired { get; set; }
        public string Disclaimer { get; set; }
        public string Mail { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Null unless set; it has the same MellaLioData type as AcceptanceDisclaimerResult.Data.
        /// </summary>
        public MellaLioData Data { get; set; }
    }

    public class AuthenticationSendCodeParams : BaseParams
    {
        /// <summary>
        /// CodeBy is free text, and no set of allowed values is enforced here.
        /// </summary>
        public string CodeBy { get; set; }
    }

    public class AuthenticationSendCodeResult : BaseResult { }

    public class AuthenticationCodeParams : BaseParams { }

    public class AuthenticationCodeResult : BaseResult { }

    public class SyncDataParams : BaseParams { }

    public class SyncDataResult : BaseResult { }

    public class ReadMessageParams : BaseParams
    {
        public int MessageId { get; set; }
    }

    public class ReadMessageResult : BaseResult { }

    public class ChangePasswordParams : BaseParams
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        /// <summary>
        /// Like ChangePhoneOrMailParams, this sends a Code next to the new values.
        /// </summary>
        public string Code { get; set; }
    }

    public class ChangePasswordResult : BaseResult { }

    public class AcceptanceDisclaimerParams : BaseParams
    {
        public int DisclaimerId { get; set; }
        /// <summary>
        /// A single bool, so one class carries either an acceptance (true) or a refusal (false).
        /// </summary>
        public bool Accept { get; set; }
    }

    public class AcceptanceDisclaimerResult : BaseResult
    {
        public MellaLioData Data { get; set; }
    }

    public class ChangePhoneOrMailParams : BaseParams
    {
        public string NewPhone { get; set; }
        public string NewMail { get; set; }
        public string Code { get; set; }
    }

    public class ChangePhoneOrMailResult : BaseResult
    {
        /// <summary>
        /// The result has its own Phone and Mail fields, separate from the NewPhone and NewMail
        /// that were sent.
        /// </summary>
        public string Phone { get; set; }
        public string Mail { get; set; }
    }

    public class DeleteAccountParams : BaseParams { }

    public class DeleteAccountResult : BaseResult { }

    public class HomeIntegretedParams : BaseParams
    {
        /// <summary>
        /// A string, the same type as MellaLioData_Pret.PretID.
        /// </summary>
        public string PretId { get; set; }
    }

    public class HomeIntegretedResult : BaseResult { }

    public class RequestDocParams : BaseParams
    {
        /// <summary>
        /// An int, the same type as MellaLioData_Document.Id.
        /// </summary>
        public int DocumentId { get; set; }
    }

    #endregion

    #region Data

    /// <summary>
    /// Root of the returned data. Each dossier owns one guichet and a list of prets, and each pret
    /// owns its own document list. DataDocumentsForAll sits at the root instead, outside any pret.
    /// </summary>
    public class MellaLioData
    {
        public List<MellaLioData_Dossier> Dossiers { get; set; }
        public List<MellaLioData_Document> DataDocumentsForAll { get; set; }
        /// <summary>
        /// An array, unlike the lists beside it, so items cannot be added to it in place.
        /// </summary>
        public MellaLioData_Message[] Messages { get; set; }
        /// <summary>
        /// Qualified with DTO because the class lives in the nested namespace at the end of this
        /// file.
        /// </summary>
        public DTO.DorsalioInfo DorsalioInfo { get; set; }
    }

    public class MellaLioData_Dossier
    {
        public string DossierID { get; set; }
        public string Image { get; set; }
        public MellaLioData_Guichet Guichet { get; set; }
        public List<MellaLioData_Pret> Prets { get; set; }
    }

    /// <summary>
    /// Every field is a string, including dates, amounts, rates and counts. Nothing here parses or
    /// checks them, so any arithmetic needs a parse first.
    /// </summary>
    public class MellaLioData_Pret
    {
        public string PretID { get; set; }
        public string TypePret { get; set; }
        public string ButPret { get; set; }
        public string DateActe { get; set; }
        public string DateProchaineMensualite1 { get; set; }
        public string EtatDuCompte { get; set; }
        public string EtatDuCompteFlag { get; set; }
        public string NombreMensualitesRestantes { get; set; }
        public string MontantTotalPret { get; set; }
        public string MontantDestineTravaux { get; set; }
        public string TauxNominal { get; set; }
        public string TAEG { get; set; }
        public string MontantTravauxConsomme { get; set; }
        public string MontantTravauxDisponible { get; set; }
        /// <summary>
        /// Three numbered sets of type, date and amount stand in place of a list. At most three
        /// movements fit, and an unfilled set is three null strings.
        /// </summary>
        public string TypeDernierMouvement1 { get; set; }
        public string DateDernierMouvement1 { get; set; }
        public string MontantDernierMouvement1 { get; set; }
        public string TypeDernierMouvement2 { get; set; }
        public string DateDernierMouvement2 { get; set; }
        public string MontantDernierMouvement2 { get; set; }
        public string TypeDernierMouvement3 { get; set; }
        public string DateDernierMouvement3 { get; set; }
        public string MontantDernierMouvement3 { get; set; }
        public List<MellaLioData_Document> DataDocuments { get; set; }
    }

    public class MellaLioData_Document
    {
        public int Id { get; set; }
        public string Nom { get; set; }
        public string Date { get; set; }
        /// <summary>
        /// Taille is a string like Date, not a number.
        /// </summary>
        public string Taille { get; set; }
        public string Section { get; set; }
    }

    public class MellaLioData_Message
    {
        /// <summary>
        /// An int, the same type as ReadMessageParams.MessageId.
        /// </summary>
        public int Id { get; set; }
        public string Titre { get; set; }
        public string Description { get; set; }
        public string Cree { get; set; }
        public bool Read { get; set; }
    }

    public class MellaLioData_Guichet
    {
        public string Nom { get; set; }
        public string Adresse { get; set; }
        public string Localite { get; set; }
        public string Telephone { get; set; }
        public string Mail { get; set; }
    }

    #endregion
}

namespace MellaLio.Auth.Models.DTO
{
    /// <summary>
    /// Every field here is a string too, the hour fields included, so nothing checks their format.
    /// </summary>
    public class DorsalioInfo
    {
        public string NomComplet { get; set; }
        public string Cigle { get; set; }
        public string Adresse { get; set; }
        public string Localite { get; set; }
        public string Telephone { get; set; }
        public string Site { get; set; }
        public string Horaire_Lundi_AM { get; set; }
        public string Horaire_Lundi_PM { get; set; }
        public string Commentaire { get; set; }
    }
}
