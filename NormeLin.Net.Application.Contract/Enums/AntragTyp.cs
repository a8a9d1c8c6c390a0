namespace NormeLin.Net.Application.Contract.Enums
{
    /// <summary>
    /// Die Antragstypen für NormeLin.Net
    /// </summary>
    public enum AntragTyp : int
    {
        /// <summary>
        /// Antrag für die Workflow-Demo.
        /// </summary>
        WorkflowDemo = -2,

        /// <summary>
        /// Antrag für die DemoWorkflow-Anwendung |
        /// FzApp_DemoWorkflow | Package-Group: workflow_demo
        /// </summary>
        UniversalDemo = -1,

        /// <summary>
        /// Antragstyp ist nicht bestimmt (und es gab keinen Vorgang dazu).
        /// </summary>
        Unbestimmt = 0,

        /*
         * Fehlzeitantrag (inkl. Fehlzeitstorno)
         */

        /// <summary>
        /// Fehlzeitantrag für die Buchungsart Lohn | FZ_FehlzeitLohn | Leistungsumfang: Standard
        /// </summary>
        FehlzeitLohn = 1,
        /// <summary>
        /// Fehlzeitantrag für die Buchungsart Lohn | FZ_FehlzeitLohn | Leistungsumfang: PlugIns
        /// </summary>
        FehlzeitLohnWF = 2,

        /// <summary>
        /// Fehlzeitantrag für die Buchungsart Zeit | FZ_FehlzeitZeit | Leistungsumfang: Standard
        /// </summary>
        FehlzeitZeit = 11,
        /// <summary>
        /// Fehlzeitantrag für die Buchungsart Zeit | FZ_FehlzeitZeit | Leistungsumfang: PlugIns
        /// </summary>
        FehlzeitZeitWF = 12,

        /// <summary>
        /// Fehzeitantrag für die Buchungsart Storno | FZ_FehlzeitStorno (Lohn und Zeit) | Leistungsumfang: Standard
        /// </summary>
        FehlzeitStorno = 16,

        /*
         * Nachbuchungsantrag (alle Typen für Zeit und Lohn)
         */

        /// <summary>
        /// Nachbuchungsantrag für eine Kommen-Buchung (Zeit und Lohn) | FzApp_NachbuchungKommen
        /// </summary>
        NachbuchungKommen = 21,
        /// <summary>
        /// Nachbuchungsantrag für eine Gehen-Buchung (Zeit und Lohn) | FzApp_NachbuchungGehen
        /// </summary>
        NachbuchungGehen = 22,
        /// <summary>
        /// Nachbuchungsantrag für Anwesenheit (Zeit und Lohn) | FzApp_NachbuchungAnwesenheit
        /// </summary>
        NachbuchungAnwesenheit = 31,
        /// <summary>
        /// Nachbuchungsantrag für Mehrarbeit (in Stunden, Zeit und Lohn) | FzApp_VerbuchungMehrArbeit
        /// </summary>
        VerbuchungMehrArbeit = 32,
        /// <summary>
        /// Nachbuchungsantrag für Dienstreise Zeit (arbeitszeitrelevant, Zeit und Lohn) | FzApp_NachbuchungDienstreiseZeit
        /// </summary>
        NachbuchungDienstreiseZeit = 33,
        /// <summary>
        /// Nachbuchungsantrag für ungewertete Arbeit (in Stunden, Zeit) | FzApp_VerbuchungUngewerteteArbeit
        /// </summary>
        VerbuchungUngewerteteArbeit = 34,
        /// <summary>
        /// Nachbuchungsantrag für Abwesenheit (nur wenn nicht Mehr- oder Mindestarbeit: = Lohn) | FzApp_NachbuchungAbwesenheit
        /// </summary>
        NachbuchungAbwesenheit = 41,

        /*
         * Zeiterfassung
         */

        /// <summary>
        /// Kommen- und Gehenkorrektur (Stundenkorrektur) | FzApp_KommenGehenKorrektur
        /// </summary>
        KommenGehenKorrektur = 51,
        /// <summary>
        /// Buchung löschen | FzApp_BuchungLoeschen
        /// </summary>
        BuchungLoeschen = 55,

        /// <summary>
        /// Umbuchung Zeitkonto (Zeit) | FzApp_UmbuchungZeitKonto
        /// </summary>
        UmbuchungZeitKonto = 60,

        /*
         * Dienstreiseanträge Zeit und Lohn
         */

        /// <summary>
        /// Dienstreise Zeit | FzApp_DienstreiseAntragZeit
        /// </summary>
        DienstreiseAntragZeit = 70,
        /// <summary>
        /// Dienstreise Lohn | FzApp_DienstreiseAntragLohn
        /// </summary>
        DienstreiseAntragLohn = 71,
    }
}
