using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmCross.Converters;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Support.Convertes
{
    /// <summary>
    /// Shows a list of picked entities (answers, multi-select custom field values) as one text:
    /// their descriptions joined with ", ". No list shows as empty text.
    /// </summary>
    public class SplitListToStringValueConverter : MvxValueConverter<IEnumerable<EntityDto>, string>
    {
        protected override string Convert(IEnumerable<EntityDto> value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : string.Join(", ", value.Select(x => x.Description));
        }
    }
}
