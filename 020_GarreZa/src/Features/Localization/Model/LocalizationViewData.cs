/*
 * Holds a snapshot of the localization editor's state (entry DTOs, language list and selected
 * language, which defaults to EN_US) that the view model's GetData and SetData exchange.
 */
using System.Collections.Generic;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.Localization.Model
{
    internal class LocalizationViewData
    {
        public List<LocalizationDto> Localizations { get; set; } = new List<LocalizationDto>();
        public List<LanguageCodeIdentifier> Languages { get; set; } = new List<LanguageCodeIdentifier>();
        public LanguageCodeIdentifier SelectedLanguage { get; set; } = LanguageCodeIdentifier.EN_US;
    }
}
