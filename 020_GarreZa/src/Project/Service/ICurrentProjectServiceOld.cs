using System;
using System.Collections.Generic;
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Nothing;
using Bridelor.Core;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// Service für das aktuell geladene Projekt dieser Applikation.
    /// </summary>
    public interface ICurrentProjectServiceOld : ISharedService
    {
        #region Events

        /// <summary>
        /// Event für den Aufruf der eingestellten Projekteinstellung.
        /// </summary>
        Event<BridelorCreatorProjectSettings> ProjectSettingsChanged { get; }

        /// <summary>
        /// Event für den Aufruf des geladenen Projektes.
        /// </summary>
        Event<BridelorCreatorProjectSettings> ProjectLoaded { get; }

        /// <summary>
        /// Event für den Aufruf des gespeicherten Projektes.
        /// </summary>
        Event<BridelorCreatorProjectSettings> ProjectSaved { get; }

        /// <summary>
        /// Raised with no payload; listeners get only the signal, not the settings that
        /// ProjectSaved carries.
        /// </summary>
        Event<Nothing> ProjectSaving { get; }

        /// <summary>
        /// Event für den Aufruf eines neuen Projektes.
        /// </summary>
        Event<BridelorCreatorProjectSettings> ProjectCreated { get; }

        /// <summary>
        /// Event für den Aufruf des geschlossenen Projektes.
        /// </summary>
        Event<Nothing> ProjectClosed { get; }

        #endregion

        /// <summary>
        /// Aktuelle Werte des einzigen Projektes dieser Applikation.
        /// </summary>
        BridelorCreatorProjectSettings CurrentProjectSettings { get; }

        /// <summary>
        /// Flag gibt an ob ein Projektobjekt geladen wurde.
        /// </summary>
        bool IsProjectLoaded { get; }

        /// <summary>
        /// Reports whether the loaded project holds changes not yet written by SaveProject or
        /// SaveAsProject.
        /// </summary>
        bool ProjectHasUnsavedChanges { get; }

        /// <summary>
        /// Setzt die Projekteinstellung.
        /// </summary>
        /// <param name="settings">Projekteinstellung</param>
        void SetProjectSettings(BridelorCreatorProjectSettings settings);

        /// <summary>
        /// Speichert das Project, wenn es geladen wurde.
        /// </summary>
        void SaveProject();

        /// <summary>
        /// Speichert eine Kopie des Projektes unter dem namen ab
        /// </summary>
        void SaveAsProject(string fileName);

        /// <summary>
        /// Writes a copy of the project, marked as a sample, to the given file.
        /// </summary>
        void SaveAsSampleProject(string fileName);

        /// <summary>
        /// Erstellt ein Backup des Projektes.
        /// </summary>
        /// <returns>Erfolg</returns>
        bool BackupProject(string fileName);

        /// <summary>
        /// Lädt das Projekt mit der übergeben Projektdatei
        /// </summary>
        /// <returns>TRUE wenn das Projekt geladen werden konnte</returns>
        bool LoadProject(string filePath);

        /// <summary>
        /// Erstellt ein neues Projekt mit dem übergebenen Namen
        /// </summary>
        void CreateNewProject(string fileName);

        /// <summary>
        /// Beendet die Verwendung des Projektes.
        /// </summary>
        void CloseProject();

        /// <summary>
        /// Getter für den Plant an der ID
        /// </summary>
        BridelorCreatorPlant GetPlant(PlantId id);

        /// <summary>
        /// Getter für die HwZone an der ID
        /// </summary>
        BridelorCreatorHwZone GetHwZone(HardwareZoneId id);

        /// <summary>
        /// Getter für die Step an der ID
        /// </summary>
        BridelorCreatorSequence GetSequence(SequenceId sequenceId);

        /// <summary>
        /// Getter für alle Instance in der Assembly
        /// </summary>
        List<BridelorCreatorDriver> GetDrivers();

        /// <summary>
        /// Getter für alle Instance in der Step Referenz
        /// </summary>
        List<BridelorCreatorDriver> GetDrivers(SequenceId sequenceId);

        /// <summary>
        /// Alle geladenen Treiber aus dem Verzeichnis
        /// </summary>
        void LoadDriversFromAssemblyDirectory(string pathDirectory);

        /// <summary>
        /// Returns the drivers found by LoadDriversFromAssemblyDirectory, as opposed to GetDrivers,
        /// which reads them from the project.
        /// </summary>
        List<BridelorCreatorDriver> GetLoadedRepositoryDrivers();

        /// <summary>
        /// Fügt einen Treiber manuell in eine Sequenz ein
        /// </summary>
        internal bool UpdateDriver(FunctionInstanceDto driverInstance, FunctionTemplateDto template);

        /// <summary>
        /// Löscht den Treiber
        /// </summary>
        bool DeleteDriver(Guid id, bool inclusiveConnections);

        /// <summary>
        /// Getter all aller Sequenzen in der Enumeration
        /// </summary>
        IEnumerable<BridelorCreatorSequence> GetAllSequences();

        /// <summary>
        /// Getter für Parameter.
        /// </summary>
        BridelorCreatorParameter GetParameter(ParameterId parameterId);

        /// <summary>
        /// Getter all aller Parameter im Projekt.
        /// </summary>
        IEnumerable<BridelorCreatorParameter> GetAllParameters();

        /// <summary>
        /// Getter all aller Parameter in der Sequenz.
        /// </summary>
        IEnumerable<BridelorCreatorParameter> GetAllParameters(SequenceId sequenceId);

        /// <summary>
        /// Getter für alle verfügbare Parameter.
        /// </summary>
        IEnumerable<BridelorCreatorParameter> GetAvailableParameters(SequenceId sequenceId);

        /// <summary>
        /// Getter einer bestimmten Parameterliste aus dem Prozess.
        /// </summary>
        BridelorParameterList GetParameterList(SequenceId sequenceId, ParameterListId parameterListId);

        /// <summary>
        /// Getter für alle Parameterlisten aus einem Prozess.
        /// </summary>
        IEnumerable<BridelorParameterList> GetAllParameterLists(SequenceId sequenceId);

        /// <summary>
        /// Getter aller verfügbaren Eingangs Parameterlisten.
        /// </summary>
        IEnumerable<BridelorParameterList> GetAvailableInputParameterLists(SequenceId sequenceId);

        /// <summary>
        /// Getter aller verfügbaren Ausgangs Parameterlisten.
        /// </summary>
        IEnumerable<BridelorParameterList> GetAvailableOutputParameterLists(SequenceId sequenceId);
    }
}
