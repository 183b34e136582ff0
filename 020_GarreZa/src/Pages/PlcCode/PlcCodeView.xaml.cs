/*
 * Displays PLC code in a Telerik RadSyntaxEditor with custom syntax colouring. Assigning PlcCode
 * stores the text and then configures the editor: it registers a StructureTextTagger for
 * classification tags, turns scaling off and monospaced font optimization on, and sets a fixed
 * colour for each classification type. It then inserts the text and moves the caret to the start.
 * The constructor attaches SequencePlcCodeViewModel and resolves the current project service from
 * AppServices.
 */
using Calsavex.AppFactory;
using Calsavex.Logging;
using Telerik.Windows.Controls;
using Bridelor.Core;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GarreZa.Windows;
using GarreZa.Pages.SequenceEditors.ViewModel;
using GarreZa.Project.Service;
using Telerik.Windows.SyntaxEditor.Core.Tagging;
using GarreZa.Pages.SyntaxEditor;

namespace GarreZa.Pages.PlcCode
{
    /// <summary>
    /// Interaction logic for PlcCodeView.xaml
    /// </summary>
    public partial class PlcCodeView : Calsavex.Wpf.View.UserControlBase
    {
        readonly ILog _log = Log.Create<PlcCodeView>();

        private readonly ICurrentProjectService _projectService;

        private string plcCode;

        public PlcCodeView()
        {
            InitializeComponent();
            base.Initialize<SequencePlcCodeViewModel>();

            // The service is resolved once here and kept for the lifetime of the view.
            _projectService = AppServices.GetService<ICurrentProjectService>();

        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {



        }

        /// <summary>
        /// Every assignment runs InitCodeControl again, which registers another tagger and rebuilds
        /// the format definitions. The new text is inserted at offset 0, in front of any text the
        /// document already holds. The caret is then placed at the document start, so the view
        /// opens at the top of the code.
        /// </summary>
        public string PlcCode { get => plcCode; set {

                plcCode = value;

                //init SyntaxEditor
                InitCodeControl();
                RadSyntaxEditorPlcCode.Document.Insert(0, plcCode);

                RadSyntaxEditorPlcCode.CaretPosition.MoveToStartOfDocument();

            } }

        /* Methods */
        private void InitCodeControl()
        {
            // The tagger is built over this editor. Registering it for ClassificationTag lets its
            // classifications map onto the TextFormatDefinitions set in SetEditorStyle.
            var taggerClassification = new StructureTextTagger(RadSyntaxEditorPlcCode);

            this.RadSyntaxEditorPlcCode.AllowScaling = false;
            this.RadSyntaxEditorPlcCode.UseMonospacedFontOptimization = true;
            this.RadSyntaxEditorPlcCode.TaggersRegistry.RegisterTagger<ClassificationTag>(taggerClassification);

            SetEditorStyle(this.RadSyntaxEditorPlcCode);
        }

        private void SetEditorStyle(RadSyntaxEditor editor)
        {
            // Clearing first drops any default or earlier definitions, so each classification type
            // gets exactly one colour from the list below. This also holds when the method runs
            // again on a later PlcCode assignment.
            editor.TextFormatDefinitions.Clear();
            editor.TextFormatDefinitions.AddLast(ClassificationTypes.Literal, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.LightGray)));

            editor.TextFormatDefinitions.AddLast(ClassificationTypes.ExcludedCode, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.LightGray)));

            editor.TextFormatDefinitions.AddLast(ClassificationTypes.Keyword, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.CornflowerBlue)));

            editor.TextFormatDefinitions.AddLast(ClassificationTypes.PreprocessorKeyword, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.Khaki)));

            editor.TextFormatDefinitions.AddLast(ClassificationTypes.Operator, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.DarkGray)));

            //Character Literal e.g. : 'c'
            editor.TextFormatDefinitions.AddLast(ClassificationTypes.CharacterLiteral, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.LightGreen)));

            //Comment e.g. : // single-lines comment or /* multi-lines comment */
            editor.TextFormatDefinitions.AddLast(ClassificationTypes.Comment, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.LightGreen)));

            //Identifier e.g. : in "int a;" a is the identifier 
            editor.TextFormatDefinitions.AddLast(ClassificationTypes.Identifier, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.LightGray)));

            //String Literal e.g. : "string"
            editor.TextFormatDefinitions.AddLast(ClassificationTypes.StringLiteral, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.DarkRed)));

            //Number Literal e.g. : 25.5
            editor.TextFormatDefinitions.AddLast(ClassificationTypes.NumberLiteral, new Telerik.Windows.Controls.SyntaxEditor.UI.TextFormatDefinition(new SolidColorBrush(Colors.Khaki)));
        }
    }

}
