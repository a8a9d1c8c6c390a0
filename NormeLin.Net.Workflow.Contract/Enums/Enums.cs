namespace NormeLin.Net.Workflow.Contract.Enums
{
  //  no LegacyStatusTypes, no StatusTypes !!!!!!! use WorkflowStatus
  public enum AntragEditData
  {
    A1Country = 0, A1Destination = 1, A1Relief = 2, A1Dispatch = 3, A1HotelAddress = 4,
  }


  /// <summary>
  /// Bestimmt die automatische Setzung des Done-Status. wenn die Execution Status niemals / nach Erfüllung der gesetzten Forderung / nach jeder Erledigung von "normalen" Items gewechselt wird.
  /// </summary>
  public enum AutoDone
  {
    Never = 0,
    OnRequieredItemsDone = 1,
    OnNoItemsOpen = 2,
    Custom = 99
  }
  public enum ItemType
  {

    NichtGesetzt = 0,
    AntragEinreichen = 1,

    AntragZurueckziehen = 2,

    LeseBestaetigung = 5,


    AntragBewerten = 11,

    AntragVertreterBewertung = 12,
    AntragVertreterLesen = 13,
    AntragVertreterAuswahl = 14,

    KrankmeldungUpload = 17,

    AntragZustimmung = 20,

    AntragBearbeitung = 21,

    AntragAutoGenehmigung = 22,

    AntragWorkflow = 100,
    EmailBenachrichtigung = 101,
    EmailBenachrichtigungGenehmiger = 102,
    EmailBenachrichtigungAntragsteller = 103,
    EmailAnAntragVertreter = 104,
    EmailAnAntragVertreterItem = 105,
    AntragGenericMail = 106,
    AntragEdit = 107,
    A1AntragSenden = 108,
    A1MultiProcess = 109,
    CommitDocument = 110,

    PortalNachricht = 201,

    VorgangsNotiz = 301,

    Entscheidung = 401,
    ToDo = 402,

    DocumentWorkflow = 500,
    NewDocument = 501,
    DocumentReadCommit = 502,
    ParallelTaskList = 700,

    /// <summary>
    /// Item does not render (in inherited "Placeholder" mode) or switches its executable items availability according to restrictions given on injection (in "Containering" mode).
    /// </summary>
    WorkflowPlaceholder = 701,
    /// <summary>
    /// may not used for other Item-types, only as Itemtype of Container Items in order to indicate which subitem was injected by the ItemEditor
    /// </summary>
    FromElementEditor = 702,
    SystemHinweis = 99999,
    DeleteApplication = 800,
    ApplicationSubstitute = 801,
    NotificationOfIllness = 802,
    HomeOfficeApplication = 803,
    ApplicationLeavePerson = 804,
    ApplicationLeaveTimeAccount = 805,
    ApplicationLeavePause = 806,
    MasterDataRequestDisplay = 807,
    MasterDataRequestEdit = 808,
    EmployeeAdjustment = 809,
    AddGeneral = 810,
    AddGroupEmployee = 811,
    AddWT_Edit = 812,
    AddWT_Readonly = 813,
    AddProbation = 814,
    AddEmployeePersonalEvent = 815,
  }
  public enum StaticTemplates
  {
    NotSet = 0,
    AntragEinfach = -1,
    [System.Obsolete("Legacy. Enthält Vertreter-Aktivitäten, nicht aber Vertreterauswahl. AntragMitVertreterAuswahlOptionalerBerwertungUndEnthaltung verwenden! Nicht löschen, weil Werte in älteren Anträgen genutzt werden.")]
    AntragMitOptionalerVertreterBewertungUndEnthaltungsOption =  -2,
    [System.Obsolete("Legacy. Enthält Vertreter-Aktivitäten, nicht aber Vertreterauswahl. AntragMitVertreterAuswahlZwingenderBerwertungOhneEnthaltung verwenden! Nicht löschen, weil Werte in älteren Anträgen genutzt werden.")]
    AntragMitZwingenderVertreterBewertungOhneEnthaltungsOption = -3,
    AntragEinfachOhneEmail = -101,
    [System.Obsolete("Legacy. Enthält Vertreter-Aktivitäten, nicht aber Vertreterauswahl. AntragMitVertreterAuswahlOptionalerBewertungUndEnthaltungOhneMail verwenden! Nicht löschen, weil Werte in älteren Anträgen genutzt werden.")]
    AntragMitOptionalerVertreterBewertungUndEnthaltungsOptionOhneMail = -102,
    [System.Obsolete("Legacy. Enthält Vertreter-Aktivitäten, nicht aber Vertreterauswahl. AntragMitVertreterAuswahlZwingenderBewertungOhneEnthaltungOhneMail verwenden! Nicht löschen, weil Werte in älteren Anträgen genutzt werden.")]
    AntragMitZwingenderVertreterBewertungOhneEnthaltungsOptionOhneMail = -103,
    AntragMitAutoGenehmigungOhneMail = -111,
    AntragMitVertreterAuswahlEinfach = -1001,
    AntragMitVertreterAuswahlOptionalerBerwertungUndEnthaltung = -1002,
    AntragMitVertreterAuswahlZwingenderBerwertungOhneEnthaltung  = -1003,
    AntragMitVertreterAuswahlEinfachOhneEmail = -1101,
    AntragMitVertreterAuswahlOptionalerBewertungUndEnthaltungOhneMail = -1102,
    AntragMitVertreterAuswahlZwingenderBewertungOhneEnthaltungOhneMail =  -1103,
    NewDocumentToRead = -1201,
    AntragMitKrankMeldungtVertreterAuswahlZwingenderBerwertungOhneEnthaltung = -1301,
    AntragMitOptionalerKrankMeldungVertreterAuswahl = -1302,
    DienstreiseantragErfordA1Antrag = -1303,
  }
  /// <summary>
  /// Defines the current Status of a Workflowitem
  /// </summary>
  public enum WorkflowStatus
  {
    /// <summary>
    /// Status not set, item was not initialized, checking initialization against this Status can be used for consistency checks.
    /// </summary>
    Unbestimmt = 0,
    /// <summary>
    /// Item is not active, dormant, preexist, waiting for previous stuff to be finished.
    /// </summary>
    Wartend = 1,
    /// <summary>
    /// item is active now and executable if not requiering predecessors
    /// </summary>
    Offen = 3,
    /// <summary>
    /// Job is done, should not be activated by eventually ticking timers
    /// </summary>
    Erledigt = 9,
    /// <summary>
    /// Job has been aborted and will no longer be accessible
    /// </summary>
    Abgebrochen = 10,
    /// <summary>
    /// Der Workflows in welchem der item war wurde gelöscht
    /// </summary>
    Obsolet = 11,
    /// <summary>
    /// something is wrong with this item on this system, should not be activated until repatured
    /// </summary>
    Fehler = 99,
  }

  /// <summary>
  /// Defines Workflow type, may combined
  /// </summary>
  ///<remarks>
  ///will be checked against net_WF(Template).WFType
  ///</remarks>
  [System.Flags]
  public enum WorkflowType
  {
    /// <summary>
    /// Base DocumentProcess, all content item types are allowed.
    /// </summary>
    UniversalProcess = 0,
    /// <summary>
    /// Application DocumentProcess, limited content item types are allowed.
    /// </summary>
    ApplicationProcess = 1,
    /// <summary>
    /// Application DocumentProcess, limited content item types are allowed.
    /// </summary>
    AbsenceRegistration = 2,
    /// <summary>
    /// Application DocumentProcess, limited content item types are allowed.
    /// </summary>
    AbsenceRegistrationApplicationProcess = ApplicationProcess + AbsenceRegistration,
    /// <summary>
    /// Document Process with Base Routing User Interface, limited content item types are allowed.
    /// </summary>
    EmployeeDocumentProcess = 4,
    /// <summary>
    /// A1 Application Process, limited content item types are allowed.
    /// </summary>
    A1Application = 0x00000008,
    /// <summary>
    /// Application DocumentProcess, limited content item types are allowed.
    /// </summary>
    A1AbsenceRegistrationApplicationProcess = ApplicationProcess + AbsenceRegistration + A1Application,
    /// <summary>
    /// Application processes with limited content item types are allowed.
    /// </summary>
    AllSpecialProcesses = ApplicationProcess + AbsenceRegistration + EmployeeDocumentProcess,
    /// <summary>
    /// Document Process with Base Routing User Interface, limited content item types are allowed.
    /// </summary>
    ComplexProcess = 63
  }
}
