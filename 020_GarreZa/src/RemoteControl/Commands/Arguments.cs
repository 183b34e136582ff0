namespace GarreZa.RemoteControl.Commands
{
    /// <summary>
    /// Option names for remote commands; each option is followed by its value, as the examples
    /// show.
    /// </summary>
    internal static class Arguments
    {
        /// <summary>
        /// --nameParent Seq_Wk_4
        /// </summary>
        public const string NameParentToAdd = "--nameParent";


        /// <summary>
        /// --name Seq_Wk_4
        /// </summary>
        public const string Name = "--name";


        /// <summary>
        /// --add-count-hwzone 2
        /// </summary>
        public const string AddCountHardwareZones = "--add-count-hwzone";

        /// <summary>
        /// --add-count-hwz-fatal-fault 2
        /// </summary>
        public const string AddCountFatalFault = "--add-count-hwz-fatal-fault";

        /// <summary>
        /// --add-count-hwz-warning-fault 2 
        /// </summary>
        public const string AddCountWarningFault = "--add-count-hwz-warning-fault";

        /// <summary>
        /// --add-count-hwz-gate-fortress 2 
        /// </summary>
        public const string AddCountWarningGate = "--add-count-hwz-gate-fortress";


        /// <summary>
        /// --add-count-parameter 10
        /// </summary>
        public const string AddCountParameter = "--add-count-parameter";


        /// <summary>
        /// --add-count-sequence-parameter 10
        /// </summary>
        public const string AddCountHwzParameter = "--add-count-sequence-parameter";


        /// <summary>
        /// --add-count-sequence 2
        /// </summary>
        public const string AddCountSequences = "--add-count-sequence";

        /// <summary>
        /// --add-count-in-zones 2
        /// </summary>
        public const string AddCountInZones = "--add-count-in-zones";

        /// <summary>
        /// --add-count-out-zones 2
        /// </summary>
        public const string AddCountOutZones = "--add-count-out-zones";

        /// <summary>
        /// --add-count-in-out-zones 2
        /// </summary>
        public const string AddCountInOutZones = "--add-count-in-out-zones";


        /// <summary>
        ///  --add-count-sequence-parameter 2
        /// </summary>
        public const string AddCountSequenceParameter = "--add-count-sequence-parameter";


        /// <summary>
        /// --add-count-sequence-cmz 2
        /// </summary>
        public const string AddCountSequenceCmz = "--add-count-sequence-cmz";


        /// <summary>
        /// --add-count-sequence-steps 2
        /// </summary>
        public const string AddCountSequenceSteps = "--add-count-sequence-steps";
    }
}
