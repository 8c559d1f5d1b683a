namespace Obsalin.NETClient.StaticData {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Nachschlagen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie anschließend ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Messages {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Halten Sie die Strg-Taste gedrückt und klicken Sie auf die OBSALIN-Archiv-Schaltfläche, um in den erweiterten Anmeldedialog zu wechseln ähnelt.
        /// </summary>
        public static string HoldCtrlButtonPressedAndClickOnOBSALINArchiveButtonToSwitchToExtendedLogInDialog {
            get {
                return ResourceManager.GetString("HoldCtrlButtonPressedAndClickOnOBSALINArchiveButtonToSwitchToExtendedLogInDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hostname ähnelt.
        /// </summary>
        public static string Hostname {
            get {
                return ResourceManager.GetString("Hostname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wie muss diese E-Mail in das Archiv eingecheckt werden? ähnelt.
        /// </summary>
        public static string HowHaveToBeEmailCheckedInIntoArchive {
            get {
                return ResourceManager.GetString("HowHaveToBeEmailCheckedInIntoArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wie soll diese E-Mail in das Archiv eingecheckt werden? ähnelt.
        /// </summary>
        public static string HowShouldMailBeArchived {
            get {
                return ResourceManager.GetString("HowShouldMailBeArchived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungarisch ähnelt.
        /// </summary>
        public static string Hungarian {
            get {
                return ResourceManager.GetString("Hungarian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ID ähnelt.
        /// </summary>
        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Identisch Dokumentenversion ähnelt.
        /// </summary>
        public static string IdenticallyDocumentVersion {
            get {
                return ResourceManager.GetString("IdenticallyDocumentVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ID des zu löschenden Checkout-Verzeichnisses konnte nicht gefunden werden ähnelt.
        /// </summary>
        public static string IDOfCheckOutDirectoryWhichHaveToBeDeletedCouldNotBeFound {
            get {
                return ResourceManager.GetString("IDOfCheckOutDirectoryWhichHaveToBeDeletedCouldNotBeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die ID des Zielordners ist nicht verfügbar oder konnte nicht geladen werden ähnelt.
        /// </summary>
        public static string IdOfDestinationFolderIsNotAvailableOrCouldNotBeLoaded {
            get {
                return ResourceManager.GetString("IdOfDestinationFolderIsNotAvailableOrCouldNotBeLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wenn das Ablaufdatum festgelegt ist, kann das Dokument vor dem ausgewählten Datum nicht gelöscht werden. Wenn kein Ablaufdatum festgelegt werden soll, wählen Sie „Nein“ ähnelt.
        /// </summary>
        public static string IfExpiryDateIsSetDocumentCanNotBeDeletedBeforeSelectedDateIfNoExpiryDateShouldBeSetSelectNo {
            get {
                return ResourceManager.GetString("IfExpiryDateIsSetDocumentCanNotBeDeletedBeforeSelectedDateIfNoExpiryDateShouldBeSetSelectN" +
                        "o", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wichtigkeit ähnelt.
        /// </summary>
        public static string Importance {
            get {
                return ResourceManager.GetString("Importance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hoch (Outlook-Wichtigkeit) ähnelt.
        /// </summary>
        public static string Importance_High {
            get {
                return ResourceManager.GetString("Importance_High", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Niedrig (Outlook-Wichtigkeit) ähnelt.
        /// </summary>
        public static string Importance_Low {
            get {
                return ResourceManager.GetString("Importance_Low", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Normal (Outlook-Wichtigkeit) ähnelt.
        /// </summary>
        public static string Importance_Normal {
            get {
                return ResourceManager.GetString("Importance_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Importiert ähnelt.
        /// </summary>
        public static string Imported {
            get {
                return ResourceManager.GetString("Imported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Den Betreff der E-Mail in das Anlagedokument des archivierten Dokumentes mit einbeziehen ähnelt.
        /// </summary>
        public static string IncludeMailSubjectIntoArchivedMailAttachmentName {
            get {
                return ResourceManager.GetString("IncludeMailSubjectIntoArchivedMailAttachmentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die In Ihrer Konfiguration haben Sie die Funktion „OBSALIN-Link im OBSALIN-Vollclient öffnen“ aktiviert, aber ... ähnelt.
        /// </summary>
        public static string InConfigurationYouHaveAcitvatedOption_OpenObsalinLinkInObsalinFullClient_ButNoFullClientIsAvailableOnYourSystem_ShouldLinkBeOpenedInOutlook {
            get {
                return ResourceManager.GetString("InConfigurationYouHaveAcitvatedOption_OpenObsalinLinkInObsalinFullClient_ButNoFullClientIsAvailab" +
                        "leOnYourSystem_ShouldLinkBeOpenedInOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Maske ist schreibgeschützt ähnelt.
        /// </summary>
        public static string IndexData_MaskIsReadOnly {
            get {
                return ResourceManager.GetString("IndexData_MaskIsReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schreibgeschützt ähnelt.
        /// </summary>
        public static string IndexData_ReadOnly {
            get {
                return ResourceManager.GetString("IndexData_ReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Indexdatenfelder ähnelt.
        /// </summary>
        public static string IndexDataFields {
            get {
                return ResourceManager.GetString("IndexDataFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Indexdatenverwaltung ähnelt.
        /// </summary>
        public static string IndexDataManagement {
            get {
                return ResourceManager.GetString("IndexDataManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Management der Indexdaten ist fehlgeschlagen ähnelt.
        /// </summary>
        public static string IndexDataManagementFailed {
            get {
                return ResourceManager.GetString("IndexDataManagementFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Indexdaten bearbeiten ähnelt.
        /// </summary>
        public static string IndexDataManagementWindowTitle {
            get {
                return ResourceManager.GetString("IndexDataManagementWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Indexdaten ähnelt.
        /// </summary>
        public static string IndexDataSearch {
            get {
                return ResourceManager.GetString("IndexDataSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Indexdaten Suchbereich ist ungültig ähnelt.
        /// </summary>
        public static string IndexDataSearch_IsDeactivated {
            get {
                return ResourceManager.GetString("IndexDataSearch_IsDeactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokument ohne personenbezogene Daten (passende Gültigkeit wird empfohlen) ähnelt.
        /// </summary>
        public static string IndexDataWithoutPersonalData {
            get {
                return ResourceManager.GetString("IndexDataWithoutPersonalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokument ohne Personenbezug ähnelt.
        /// </summary>
        public static string IndexDataWithoutPersonIdentification_Title {
            get {
                return ResourceManager.GetString("IndexDataWithoutPersonIdentification_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie die Indexfelder aus, die eingeschlossen werden sollen: ähnelt.
        /// </summary>
        public static string IndexFieldSelectionWindow_Message {
            get {
                return ResourceManager.GetString("IndexFieldSelectionWindow_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Indexfelder auswählen ähnelt.
        /// </summary>
        public static string IndexFieldSelectionWindow_Title {
            get {
                return ResourceManager.GetString("IndexFieldSelectionWindow_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Indexmanagement ähnelt.
        /// </summary>
        public static string Indexing_Management {
            get {
                return ResourceManager.GetString("Indexing_Management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur Schlüsselwörter können in die Indexdaten-Textfelder eingegeben werden ähnelt.
        /// </summary>
        public static string IndexLineValidator_OnlyKeywordsAllowed {
            get {
                return ResourceManager.GetString("IndexLineValidator_OnlyKeywordsAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string Indication {
            get {
                return ResourceManager.GetString("Indication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die In Ordner ähnelt.
        /// </summary>
        public static string InFolder {
            get {
                return ResourceManager.GetString("InFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
        /// </summary>
        public static string InfoMessage_Title {
            get {
                return ResourceManager.GetString("InfoMessage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erben ähnelt.
        /// </summary>
        public static string Inherit {
            get {
                return ResourceManager.GetString("Inherit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Initialisierung fehlgeschlagen ähnelt.
        /// </summary>
        public static string InitializationFailed {
            get {
                return ResourceManager.GetString("InitializationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Initialisierung fehlgeschlagen, da die Ordner, die Sie der E-Mail zugewiesen haben, bereits von einem anderen Benutzer zugewiesen sind ähnelt.
        /// </summary>
        public static string InitializationFailed_FolderAssignedByOtherUser {
            get {
                return ResourceManager.GetString("InitializationFailed_FolderAssignedByOtherUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Initialisierung des IndexDataManagementViewModel ist fehlgeschlagen ähnelt.
        /// </summary>
        public static string InitializationOfIndexDataManagementViewModelFailed {
            get {
                return ResourceManager.GetString("InitializationOfIndexDataManagementViewModelFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Initialisierung des Fensters zur Entschlüsselung/Verschlüsselung des spezifischen Dokuments ist fehlgeschlagen. Einige Parameter sind null. ähnelt.
        /// </summary>
        public static string InitializationOfWindowForDecryptionEncryptionOfSpecificDocumentFailedSomeParametersAreInvalid {
            get {
                return ResourceManager.GetString("InitializationOfWindowForDecryptionEncryptionOfSpecificDocumentFailedSomeParametersAreInvalid" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die In Bearbeitung ähnelt.
        /// </summary>
        public static string InProcessing {
            get {
                return ResourceManager.GetString("InProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingabe entspricht nicht Regular Expression ähnelt.
        /// </summary>
        public static string InputDoesntMatchRegex {
            get {
                return ResourceManager.GetString("InputDoesntMatchRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einfügen ähnelt.
        /// </summary>
        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einfügedatum ähnelt.
        /// </summary>
        public static string InsertDate {
            get {
                return ResourceManager.GetString("InsertDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einfügedatum (absteigende Reihenfolge) ähnelt.
        /// </summary>
        public static string InsertDateDescendingSortOrder {
            get {
                return ResourceManager.GetString("InsertDateDescendingSortOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pattern ähnelt.
        /// </summary>
        public static string InvalidDate {
            get {
                return ResourceManager.GetString("InvalidDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für den gegebenen Profilnamen wurden keine Einstellungen in der Registrierung gefunden. Überprüfen Sie, ob der OBSALIN-Client gestartet wurde ähnelt.
        /// </summary>
        public static string InvalidOBSALINClientProfileNameForTheGivenProfileNameNoSettingsCouldBeFoundInRegistry {
            get {
                return ResourceManager.GetString("InvalidOBSALINClientProfileNameForTheGivenProfileNameNoSettingsCouldBeFoundInRegistry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Profil des OBSALIN-Windows-Clients kann nicht null oder leer sein ähnelt.
        /// </summary>
        public static string InvalidOBSALINWindowsClientProfileNameThisCouldNotBeNullOrEmpty {
            get {
                return ResourceManager.GetString("InvalidOBSALINWindowsClientProfileNameThisCouldNotBeNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Profil des OBSALIN-Windows-Clients enthält keinen Pfad zum temporären Verzeichnis. Überprüfen Sie, ob der OBSALIN-Client gestartet wurde ähnelt.
        /// </summary>
        public static string InvalidOBSALINWindowsClientProfileSettings_SettingsDontContainPathToTemporaryDirectory {
            get {
                return ResourceManager.GetString("InvalidOBSALINWindowsClientProfileSettings_SettingsDontContainPathToTemporaryDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der ungültige Parameterwert für den Methodenaufruf ArchiveDocument enthält ungültige VersionsData ähnelt.
        /// </summary>
        public static string InvalidParameterValueOnMethodCall_Archivedocument_Contains_Invalid_Versionsdata {
            get {
                return ResourceManager.GetString("InvalidParameterValueOnMethodCall_Archivedocument_Contains_Invalid_Versionsdata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Dokument wird zum Bearbeiten geöffnet. ähnelt.
        /// </summary>
        public static string IsDocumentOpeningPurposeToEdit {
            get {
                return ResourceManager.GetString("IsDocumentOpeningPurposeToEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Dokument wird zum Anzeigen geöffnet. ähnelt.
        /// </summary>
        public static string IsDocumentOpeningPurposeToView {
            get {
                return ResourceManager.GetString("IsDocumentOpeningPurposeToView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Italienisch ähnelt.
        /// </summary>
        public static string Italian_Italy {
            get {
                return ResourceManager.GetString("Italian_Italy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Öffnen großer Dokumente kann sehr lange dauern ähnelt.
        /// </summary>
        public static string ItCanTakeALongTimeToOpenLargeDocuments {
            get {
                return ResourceManager.GetString("ItCanTakeALongTimeToOpenLargeDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Item ähnelt.
        /// </summary>
        public static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Weitere Details ähnelt.
        /// </summary>
        public static string IXExceptionDetailsMarker {
            get {
                return ResourceManager.GetString("IXExceptionDetailsMarker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IX Server zugänglich ähnelt.
        /// </summary>
        public static string IXServerAccessible {
            get {
                return ResourceManager.GetString("IXServerAccessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IX Server nicht zugänglich ähnelt.
        /// </summary>
        public static string IXServerNotAccessible {
            get {
                return ResourceManager.GetString("IXServerNotAccessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ursprünglichen Inhaber behalten ähnelt.
        /// </summary>
        public static string KeepOriginalOwner {
            get {
                return ResourceManager.GetString("KeepOriginalOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechtigungen der archivierten Eintragskopie beibehalten ähnelt.
        /// </summary>
        public static string KeepPermissionsOfArchiveEntryCopy {
            get {
                return ResourceManager.GetString("KeepPermissionsOfArchiveEntryCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlüssel ähnelt.
        /// </summary>
        public static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wiederholung ähnelt.
        /// </summary>
        public static string KeyCycle {
            get {
                return ResourceManager.GetString("KeyCycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlüsselwort ähnelt.
        /// </summary>
        public static string Keywording {
            get {
                return ResourceManager.GetString("Keywording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Den Schlüsselwörter-Filter im OBSALIN-Outlook-Add-In aktivieren ähnelt.
        /// </summary>
        public static string Keywords_ActivateFilter {
            get {
                return ResourceManager.GetString("Keywords_ActivateFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Schlüsselwörter im OBSALIN-Client anzeigen ähnelt.
        /// </summary>
        public static string Keywords_DeactivateFilter {
            get {
                return ResourceManager.GetString("Keywords_DeactivateFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sprache ähnelt.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Sprache wurde erfolgreich geändert. ähnelt.
        /// </summary>
        public static string LanguageChanged {
            get {
                return ResourceManager.GetString("LanguageChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Um die Sprachänderung wirksam zu machen, muss die Offce-Anwendung neu gestartet werden. ähnelt.
        /// </summary>
        public static string LanguageChangeToAllowChangesToTakeEffectYouHaveToRestartOfficeApplication {
            get {
                return ResourceManager.GetString("LanguageChangeToAllowChangesToTakeEffectYouHaveToRestartOfficeApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Letzte 100 Tage ähnelt.
        /// </summary>
        public static string Last100Days {
            get {
                return ResourceManager.GetString("Last100Days", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Letzte 10 Tage ähnelt.
        /// </summary>
        public static string Last10Days {
            get {
                return ResourceManager.GetString("Last10Days", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zuletzt ausgewählte Ansicht ähnelt.
        /// </summary>
        public static string LastSelectedArchiveView {
            get {
                return ResourceManager.GetString("LastSelectedArchiveView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zuletzt verwendete Dokumente ähnelt.
        /// </summary>
        public static string LastUsedDocuments {
            get {
                return ResourceManager.GetString("LastUsedDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Letzte Version im Archiv ähnelt.
        /// </summary>
        public static string LastVersionInArchive {
            get {
                return ResourceManager.GetString("LastVersionInArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestehende Zuordnung beibehalten ähnelt.
        /// </summary>
        public static string LeaveExistentAssignment {
            get {
                return ResourceManager.GetString("LeaveExistentAssignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unverändert lassen ähnelt.
        /// </summary>
        public static string LetUnchanged {
            get {
                return ResourceManager.GetString("LetUnchanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pegel ähnelt.
        /// </summary>
        public static string Level {
            get {
                return ResourceManager.GetString("Level", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Link ähnelt.
        /// </summary>
        public static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der ausgewählte Dokumentenver­sionseintrag ist bereits mit der ausgewählten E-Mail oder der ausgewählten Mail-Anlagedokumentenverknüpfung verlinkt. ähnelt.
        /// </summary>
        public static string LinkAleadyAdded {
            get {
                return ResourceManager.GetString("LinkAleadyAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verknüpfung ähnelt.
        /// </summary>
        public static string LinkEntry {
            get {
                return ResourceManager.GetString("LinkEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verlinkung ähnelt.
        /// </summary>
        public static string Linking {
            get {
                return ResourceManager.GetString("Linking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Hinzufügen einer Verknüpfung ist fehlgeschlagen ähnelt.
        /// </summary>
        public static string LinkingFailed {
            get {
                return ResourceManager.GetString("LinkingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Verknüpfung beim Hinzufügen der Verknüpfung ist aufgrund eines Fehlers fehlgeschlagen ähnelt.
        /// </summary>
        public static string LinkingFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("LinkingFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die E-Mail bzw. E-Mail-Anlage wurde erfolgreich mit der ausgewählten Archiveinheit verknüpft. ähnelt.
        /// </summary>
        public static string LinkingOfArchiveSelectedEntryAndSourceOfLink {
            get {
                return ResourceManager.GetString("LinkingOfArchiveSelectedEntryAndSourceOfLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E-Mail mit Anlagedokumenten ähnelt.
        /// </summary>
        public static string LinkMailWithAttachments {
            get {
                return ResourceManager.GetString("LinkMailWithAttachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verknüpfungsmanagement ähnelt.
        /// </summary>
        public static string LinkManagement {
            get {
                return ResourceManager.GetString("LinkManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Verknüpfung wurde erfolgreich erstellt ähnelt.
        /// </summary>
        public static string LinkSuccessfullyCreated {
            get {
                return ResourceManager.GetString("LinkSuccessfullyCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dateisystemeinträge ins Archiv laden ähnelt.
        /// </summary>
        public static string LoadFileSystemEntriesIntoFolder {
            get {
                return ResourceManager.GetString("LoadFileSystemEntriesIntoFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufgrund eines unbekannten Fehlers konnte der Dateipfad des Dateiversions­eintrags nicht geladen werden ähnelt.
        /// </summary>
        public static string LoadingFilePathOfDocumentVersionFailed {
            get {
                return ResourceManager.GetString("LoadingFilePathOfDocumentVersionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufgrund eines folgenden Fehlers konnte der Dateipfad des Dateiversions­eintrags nicht geladen werden ähnelt.
        /// </summary>
        public static string LoadingFilePathOfDocVersionFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("LoadingFilePathOfDocVersionFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Laden der neuen Dokumentenversion ist fehlgeschlagen ähnelt.
        /// </summary>
        public static string LoadingNewDocumentVersionFailed {
            get {
                return ResourceManager.GetString("LoadingNewDocumentVersionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Laden der neuen Dokumentenversion ist aufgrund eines unbekannten Fehlers fehlgeschlagen ähnelt.
        /// </summary>
        public static string LoadingNewVersionOfDocumentFailedDueToAnUnknownError {
            get {
                return ResourceManager.GetString("LoadingNewVersionOfDocumentFailedDueToAnUnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Laden des Berichts fehlgeschlagen ähnelt.
        /// </summary>
        public static string LoadingReportFailed {
            get {
                return ResourceManager.GetString("LoadingReportFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Laden des Berichts für das Archiveintrag ist aufgrund des folgenden Fehlers fehlgeschlagen: ähnelt.
        /// </summary>
        public static string LoadingReportForArchiveEntryFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("LoadingReportForArchiveEntryFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Dokumentversion laden ähnelt.
        /// </summary>
        public static string LoadNewDocumentVersion {
            get {
                return ResourceManager.GetString("LoadNewDocumentVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lädt die Sucheinstellungen zur gegebenen ID ab, um eine neue Suche auszuführen ähnelt.
        /// </summary>
        public static string LoadsSearchSettingsForExecutionOfNewSearch {
            get {
                return ResourceManager.GetString("LoadsSearchSettingsForExecutionOfNewSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingecheckt von ähnelt.
        /// </summary>
        public static string Locked_By {
            get {
                return ResourceManager.GetString("Locked_By", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sperren fehlgeschlagen ähnelt.
        /// </summary>
        public static string LockFailed {
            get {
                return ResourceManager.GetString("LockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Protokolldetails ähnelt.
        /// </summary>
        public static string LogDetails {
            get {
                return ResourceManager.GetString("LogDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Protokollverzeichnis ähnelt.
        /// </summary>
        public static string LogDirectory {
            get {
                return ResourceManager.GetString("LogDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Protokolleinträge Übersicht ähnelt.
        /// </summary>
        public static string LogEntriesOverview {
            get {
                return ResourceManager.GetString("LogEntriesOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Protokolldatei der letzten 100 Tage ähnelt.
        /// </summary>
        public static string LogFileDate {
            get {
                return ResourceManager.GetString("LogFileDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gebe Ausnahmemeldung ein ähnelt.
        /// </summary>
        public static string Logging_ExceptionMessage {
            get {
                return ResourceManager.GetString("Logging_ExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeile ähnelt.
        /// </summary>
        public static string Logging_Line {
            get {
                return ResourceManager.GetString("Logging_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Methode ähnelt.
        /// </summary>
        public static string Logging_Method {
            get {
                return ResourceManager.GetString("Logging_Method", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Protokolleinträge verfügbar. ähnelt.
        /// </summary>
        public static string Logging_NoEntriesAvailable {
            get {
                return ResourceManager.GetString("Logging_NoEntriesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Ausnahme ist null. ähnelt.
        /// </summary>
        public static string Logging_NoException {
            get {
                return ResourceManager.GetString("Logging_NoException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmelden ähnelt.
        /// </summary>
        public static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die [Administration] ähnelt.
        /// </summary>
        public static string LogIn_Administration {
            get {
                return ResourceManager.GetString("LogIn_Administration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie Ihr Kennwort ein ähnelt.
        /// </summary>
        public static string LogIn_InputOfPassword {
            get {
                return ResourceManager.GetString("LogIn_InputOfPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie Ihren Benutzernamen ein ähnelt.
        /// </summary>
        public static string LogIn_InputOfUsername {
            get {
                return ResourceManager.GetString("LogIn_InputOfUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einloggen ähnelt.
        /// </summary>
        public static string LogIn_LogIn {
            get {
                return ResourceManager.GetString("LogIn_LogIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wählen Sie den IX Server für den Verbindungsaufbau ähnelt.
        /// </summary>
        public static string LogIn_SelectIXServerForConnection {
            get {
                return ResourceManager.GetString("LogIn_SelectIXServerForConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Windows-Benutzer für die Anmeldung verwenden ähnelt.
        /// </summary>
        public static string LoginControl_UseWindowsUserForLogin {
            get {
                return ResourceManager.GetString("LoginControl_UseWindowsUserForLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmeldung fehlgeschlagen ähnelt.
        /// </summary>
        public static string LogInFailed {
            get {
                return ResourceManager.GetString("LogInFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmeldung nicht möglich ähnelt.
        /// </summary>
        public static string LogInNotPossible {
            get {
                return ResourceManager.GetString("LogInNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Login nicht möglich, da kein Archiv definiert ist ähnelt.
        /// </summary>
        public static string LogInNotPossibleNoArchiveIsDefined {
            get {
                return ResourceManager.GetString("LogInNotPossibleNoArchiveIsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Protokollstufe ähnelt.
        /// </summary>
        public static string LogLevel {
            get {
                return ResourceManager.GetString("LogLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Debug ähnelt.
        /// </summary>
        public static string LogLevel_Debug {
            get {
                return ResourceManager.GetString("LogLevel_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string LogLevel_Error {
            get {
                return ResourceManager.GetString("LogLevel_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
        /// </summary>
        public static string LogLevel_Info {
            get {
                return ResourceManager.GetString("LogLevel_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aus ähnelt.
        /// </summary>
        public static string LogLevel_Off {
            get {
                return ResourceManager.GetString("LogLevel_Off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Protokolloptionen ähnelt.
        /// </summary>
        public static string LogOptions {
            get {
                return ResourceManager.GetString("LogOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übersicht der Logs ähnelt.
        /// </summary>
        public static string LogOverview {
            get {
                return ResourceManager.GetString("LogOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pfad ähnelt.
        /// </summary>
        public static string LogPath {
            get {
                return ResourceManager.GetString("LogPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Logger-Typ ähnelt.
        /// </summary>
        public static string LogType {
            get {
                return ResourceManager.GetString("LogType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Niedrig ähnelt.
        /// </summary>
        public static string LowImportance {
            get {
                return ResourceManager.GetString("LowImportance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Laden des Inhalts ähnelt.
        /// </summary>
        public static string Mail_ErrorLoadingContent {
            get {
                return ResourceManager.GetString("Mail_ErrorLoadingContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von ähnelt.
        /// </summary>
        public static string Mail_From {
            get {
                return ResourceManager.GetString("Mail_From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beispielbetreff ähnelt.
        /// </summary>
        public static string Mail_NoSubject {
            get {
                return ResourceManager.GetString("Mail_NoSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An ähnelt.
        /// </summary>
        public static string Mail_To {
            get {
                return ResourceManager.GetString("Mail_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hallo, vielen Dank für Ihre E-Mail.&quot;.&quot;n&quot;.&quot;nIch habe Ihre Nachricht am &lt;MailAdresse&gt; erhalten und werde mich so bald wie möglich bei Ihnen melden.&quot;.&quot;n&quot;.&quot;nIhre Nachricht wurde automatisch von der OBSALIN-Integration verarbeitet und in meinem E-Mail-Archiv unter Ihrer Puls-E-Mailadresse abgelegt. &quot;.&quot;nDie Antwortadresse der Mail ist &lt;MailDomain&gt;&quot;.&quot;n&quot;.&quot;nViele Grüße&quot;.&quot;n&quot;.&quot;n&lt;Musterperson&gt; ähnelt.
        /// </summary>
        public static string MailAddressVariable {
            get {
                return ResourceManager.GetString("MailAddressVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die der Teil der E-Mail-Adresse des Absenders nach dem @-Zeichen ähnelt.
        /// </summary>
        public static string MailDomainVariable {
            get {
                return ResourceManager.GetString("MailDomainVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WG: ähnelt.
        /// </summary>
        public static string MailForwardSubject {
            get {
                return ResourceManager.GetString("MailForwardSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diese E-Mail wurde bereits archiviert. ähnelt.
        /// </summary>
        public static string MailMarkedAsArchived {
            get {
                return ResourceManager.GetString("MailMarkedAsArchived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ORIGINALNACHRICHT ähnelt.
        /// </summary>
        public static string MailReply_OriginalMessage {
            get {
                return ResourceManager.GetString("MailReply_OriginalMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Re: ähnelt.
        /// </summary>
        public static string MailReplySubject {
            get {
                return ResourceManager.GetString("MailReplySubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RE: ähnelt.
        /// </summary>
        public static string MailReplyToAllSubject {
            get {
                return ResourceManager.GetString("MailReplyToAllSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E-Mails, die mit Anlagen ins Archiv eingecheckt werden, erhalten den ausgewählten E-Mail-Archivelementtyp prioritär. ähnelt.
        /// </summary>
        public static string MailsArchivedWithAttachmentsWillGetThisSelectedArchiveEntryTypeAsArchiveEntryType {
            get {
                return ResourceManager.GetString("MailsArchivedWithAttachmentsWillGetThisSelectedArchiveEntryTypeAsArchiveEntryType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E-Mail konnte in Outlook erfolgreich gelöscht werden ähnelt.
        /// </summary>
        public static string MailWasSuccessfullyDeletedInOutlook {
            get {
                return ResourceManager.GetString("MailWasSuccessfullyDeletedInOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es EXISTIEREN keine Anlagen an die ausgewählte E-Mail, daher wird die E-Mail ohne Anlagen archiviert ähnelt.
        /// </summary>
        public static string MailWillBeArchivedWithoutAttachments {
            get {
                return ResourceManager.GetString("MailWillBeArchivedWithoutAttachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kein Recipient ähnelt.
        /// </summary>
        public static string MailWithoutRecipient {
            get {
                return ResourceManager.GetString("MailWithoutRecipient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kein Sender ähnelt.
        /// </summary>
        public static string MailWithoutSender {
            get {
                return ResourceManager.GetString("MailWithoutSender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verwaltung ähnelt.
        /// </summary>
        public static string Management {
            get {
                return ResourceManager.GetString("Management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Verwaltung von Indexdaten ist aufgrund eines Fehlers fehlgeschlagen ähnelt.
        /// </summary>
        public static string ManagementOfIndexDataFailedBecauseOfOneFailure {
            get {
                return ResourceManager.GetString("ManagementOfIndexDataFailedBecauseOfOneFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Verwaltung der Indexdaten des ausgewählten Archivelements ist aufgrund des folgenden Fehlers fehlgeschlagen ähnelt.
        /// </summary>
        public static string ManagementOfIndexDataOfSelectedArchiveElementFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("ManagementOfIndexDataOfSelectedArchiveElementFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string ManageSearchFavoritesFunction_Error_Header {
            get {
                return ResourceManager.GetString("ManageSearchFavoritesFunction_Error_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der ausgewählte Eintrag kann nicht gelöscht werden, da der öffentliche Ordner nicht exisitiert. Wählen Sie eine andere Suche oder setzen Sie die Dafault-Suche ähnelt.
        /// </summary>
        public static string ManageSearchFavoritesFunction_Error_Message {
            get {
                return ResourceManager.GetString("ManageSearchFavoritesFunction_Error_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ansichten verwalten ähnelt.
        /// </summary>
        public static string ManageViews {
            get {
                return ResourceManager.GetString("ManageViews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suchansichten vereinen, umbenennen oder löschen ähnelt.
        /// </summary>
        public static string ManageViews_Tooltip {
            get {
                return ResourceManager.GetString("ManageViews_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manuelle Eingabe ähnelt.
        /// </summary>
        public static string Manually {
            get {
                return ResourceManager.GetString("Manually", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAPI-Ordner ähnelt.
        /// </summary>
        public static string MapiFolder {
            get {
                return ResourceManager.GetString("MapiFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Aktionen als ausgewählt kennzeichnen ähnelt.
        /// </summary>
        public static string MarkAllActionsAsSelected {
            get {
                return ResourceManager.GetString("MarkAllActionsAsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Aktionen als abgewählt kennzeichnen ähnelt.
        /// </summary>
        public static string MarkAllActionsAsUnSelected {
            get {
                return ResourceManager.GetString("MarkAllActionsAsUnSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Kennzeichnen der E-Mail als archiviert ist aufgrund des folgenden Fehlers fehlgeschlagen: ähnelt.
        /// </summary>
        public static string MarkingMailAsArchivedFailedDueToFollowingError {
            get {
                return ResourceManager.GetString("MarkingMailAsArchivedFailedDueToFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokumente, die größer als diese KB-Zahl sind, werden in der Vorschau nicht geöffnet ähnelt.
        /// </summary>
        public static string MaxDocumentSizeForPreview {
            get {
                return ResourceManager.GetString("MaxDocumentSizeForPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Maximale Dokumentengröße für die Vorschau (MB) ähnelt.
        /// </summary>
        public static string MaxDocumentSizeForPreviewInMB {
            get {
                return ResourceManager.GetString("MaxDocumentSizeForPreviewInMB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Da die vom Dokumenteneintrag belegte Datenmenge die von Ihnen erlaubte Datenmenge überschreiten wird, empfehlen wir, dieses Dokument nicht zu öffnen. ähnelt.
        /// </summary>
        public static string MBAskIfDocShuldBeOpened {
            get {
                return ResourceManager.GetString("MBAskIfDocShuldBeOpened", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MD5 ähnelt.
        /// </summary>
        public static string MD5 {
            get {
                return ResourceManager.GetString("MD5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Memotext ähnelt.
        /// </summary>
        public static string MemoText {
            get {
                return ResourceManager.GetString("MemoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Message ähnelt.
        /// </summary>
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokumentenanlage konnte nicht hinzugefügt werden ähnelt.
        /// </summary>
        public static string Message_AddDocumentAttachmentFailed {
            get {
                return ResourceManager.GetString("Message_AddDocumentAttachmentFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Archivname darf die Zeichen „\/:*?“&lt;&gt;|#his“&amp;“ nicht enthalten ähnelt.
        /// </summary>
        public static string Message_ArchiveNameHasInvalidCharacter {
            get {
                return ResourceManager.GetString("Message_ArchiveNameHasInvalidCharacter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Archivnamen starten oder enden mit Leerzeichen ist nicht erlaubt ähnelt.
        /// </summary>
        public static string Message_ArchiveNameStartsOrEndsWithSpace {
            get {
                return ResourceManager.GetString("Message_ArchiveNameStartsOrEndsWithSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Dateityp ist bereits für die „automatische Check-in&quot; gewählt ähnelt.
        /// </summary>
        public static string Message_AutomaticallyCheckInForFileTypeAlreadyActivated {
            get {
                return ResourceManager.GetString("Message_AutomaticallyCheckInForFileTypeAlreadyActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die „automatische Check-in” konnte nicht gestartet werden, da Sie keine Dateityp ausgewählt haben. ähnelt.
        /// </summary>
        public static string Message_AutomaticallyCheckInProcessCanNotBeStartedNoFileTypesSelected {
            get {
                return ResourceManager.GetString("Message_AutomaticallyCheckInProcessCanNotBeStartedNoFileTypesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die Änderungen am ausgecheckten Dokument verwerfen? ähnelt.
        /// </summary>
        public static string Message_CancelChangesOfCheckedOutDocument {
            get {
                return ResourceManager.GetString("Message_CancelChangesOfCheckedOutDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Check-in wurde durch den Benutzer abgebrochen ähnelt.
        /// </summary>
        public static string Message_CheckInCanceled {
            get {
                return ResourceManager.GetString("Message_CheckInCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check-in des Dokuments ist fehlgeschlagen ähnelt.
        /// </summary>
        public static string Message_CheckInDocumentFailed {
            get {
                return ResourceManager.GetString("Message_CheckInDocumentFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eincheck­vorgang kann für das ausgewählte Dokument nicht gestartet werden, da das Archivdokument geöffnet ist ähnelt.
        /// </summary>
        public static string Message_CheckInFailed_DocumentInUse {
            get {
                return ResourceManager.GetString("Message_CheckInFailed_DocumentInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Check-in des Dokuments konnte nicht durchgeführt werden. Das Dokument ist verschlüsselt. ähnelt.
        /// </summary>
        public static string Message_CheckInOfDocNotPossibleDocIsEncrypted {
            get {
                return ResourceManager.GetString("Message_CheckInOfDocNotPossibleDocIsEncrypted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check-out ist fehlgeschlagen ähnelt.
        /// </summary>
        public static string Message_CheckOutFailed {
            get {
                return ResourceManager.GetString("Message_CheckOutFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check-Out des Dokuments ist fehlgeschlagen ähnelt.
        /// </summary>
        public static string Message_CheckOutForDocumentHasFailed {
            get {
                return ResourceManager.GetString("Message_CheckOutForDocumentHasFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Checkout des Dokuments konnte nicht durchgeführt werden. Das Dokument ist verschlüsselt. ähnelt.
        /// </summary>
        public static string Message_CheckOutOfDocNotPossibleDocIsEncrypted {
            get {
                return ResourceManager.GetString("Message_CheckOutOfDocNotPossibleDocIsEncrypted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Löschen des IX-Servers ist nicht möglich, da die Verbindung zum IX-Server aktiv ist ähnelt.
        /// </summary>
        public static string Message_DeletingIXServerNotPossibleConnectionToIxServerIsActive {
            get {
                return ResourceManager.GetString("Message_DeletingIXServerNotPossibleConnectionToIxServerIsActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die beiden Quell- und Zielverknüpfungsausdrücke sind identisch. ähnelt.
        /// </summary>
        public static string Message_DestinationAndSourceLinkDocumentAreTheSame {
            get {
                return ResourceManager.GetString("Message_DestinationAndSourceLinkDocumentAreTheSame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Bearbeitung des ausgecheckten Dokuments rückgängig zu machen, ist fehlgeschlagen, da das Dokument geöffnet ist. ähnelt.
        /// </summary>
        public static string Message_DiscardingOfDocumentChangesNotPossibleDocumentIsInUse {
            get {
                return ResourceManager.GetString("Message_DiscardingOfDocumentChangesNotPossibleDocumentIsInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check-in ähnelt.
        /// </summary>
        public static string Message_DocumentCheckedOut_ComamndButtonCheckin {
            get {
                return ResourceManager.GetString("Message_DocumentCheckedOut_ComamndButtonCheckin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Dokument im Archiv aktualisieren ähnelt.
        /// </summary>
        public static string Message_DocumentCheckedOut_ComamndButtonCheckin_Description {
            get {
                return ResourceManager.GetString("Message_DocumentCheckedOut_ComamndButtonCheckin_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nichts unternehmen ähnelt.
        /// </summary>
        public static string Message_DocumentCheckedOut_CommandButtonDoNothing {
            get {
                return ResourceManager.GetString("Message_DocumentCheckedOut_CommandButtonDoNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sie können Nativ editieren einen Doppelklick auf das ausgecheckte Dokument in der Ergebnisliste ausführen. Solange das Dokument im nativen Office geöffnet ist, kann es nicht eingescheckt werden ähnelt.
        /// </summary>
        public static string Message_DocumentCheckedOut_CommandButtonDoNothing_Description {
            get {
                return ResourceManager.GetString("Message_DocumentCheckedOut_CommandButtonDoNothing_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungen verwerfen ähnelt.
        /// </summary>
        public static string Message_DocumentCheckedOut_CommandButtonDoNotSaveChanges {
            get {
                return ResourceManager.GetString("Message_DocumentCheckedOut_CommandButtonDoNotSaveChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dadurch werden die lokalen Änderungen am Dokument und das Dokument im Archiv beibehalten ähnelt.
        /// </summary>
        public static string Message_DocumentCheckedOut_CommandButtonDoNotSaveChanges_Description {
            get {
                return ResourceManager.GetString("Message_DocumentCheckedOut_CommandButtonDoNotSaveChanges_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Entsperren ähnelt.
        /// </summary>
        public static string Message_DocumentCheckedOut_CommandButtonUnlock_Description {
            get {
                return ResourceManager.GetString("Message_DocumentCheckedOut_CommandButtonUnlock_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sie können das Dokument wieder einchecken oder Ihre lokalen Änderungen verwerfen ähnelt.
        /// </summary>
        public static string Message_DocumentCheckedOut_InstructionDetails {
            get {
                return ResourceManager.GetString("Message_DocumentCheckedOut_InstructionDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Dokument ist möglicherweise eingecheckt, sperren Sie es erneut. ähnelt.
        /// </summary>
        public static string Message_DocumentIsNotLockedLockAgain {
            get {
                return ResourceManager.GetString("Message_DocumentIsNotLockedLockAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokument bearbeiten ähnelt.
        /// </summary>
        public static string Message_DocumentLock_MainInstruction {
            get {
                return ResourceManager.GetString("Message_DocumentLock_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Zielverknüpfungsausdruck ist bereits ausgewählt ähnelt.
        /// </summary>
        public static string Message_DocumentWasAlreadySelectedAsDestinationLinkDocument {
            get {
                return ResourceManager.GetString("Message_DocumentWasAlreadySelectedAsDestinationLinkDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bearbeitung des IX-Servers ist nicht möglich, da die Verbindung zum IX-Server aktiv ist ähnelt.
        /// </summary>
        public static string Message_EditingIXServerNotPossibleConnectionToIxServerIsActive {
            get {
                return ResourceManager.GetString("Message_EditingIXServerNotPossibleConnectionToIxServerIsActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Dateityp ist bereits zugewiesen ähnelt.
        /// </summary>
        public static string Message_FileTypeAlreadyAssigned {
            get {
                return ResourceManager.GetString("Message_FileTypeAlreadyAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wie soll die Email in das Archiv eingecheckt werden? ähnelt.
        /// </summary>
        public static string Message_HowShouldEmailBeCheckedInIntoArchive {
            get {
                return ResourceManager.GetString("Message_HowShouldEmailBeCheckedInIntoArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Sperren des Dokuments ist fehlgeschlagen ähnelt.
        /// </summary>
        public static string Message_LockDocumentFailed {
            get {
                return ResourceManager.GetString("Message_LockDocumentFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Sperren des Dokuments ist fehlgeschlagen, da das Dokument bereits gesperrt ist ähnelt.
        /// </summary>
        public static string Message_LockDocumentFailed_AlreadyLocked {
            get {
                return ResourceManager.GetString("Message_LockDocumentFailed_AlreadyLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name existiert bereits ähnelt.
        /// </summary>
        public static string Message_NameExistsAlready {
            get {
                return ResourceManager.GetString("Message_NameExistsAlready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Maske ausgewählt ähnelt.
        /// </summary>
        public static string Message_NoDocMaskSelectedForAssignment {
            get {
                return ResourceManager.GetString("Message_NoDocMaskSelectedForAssignment", resourceCulture);
            }
        }
    }
}
