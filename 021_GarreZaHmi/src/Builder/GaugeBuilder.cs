/*
 * Builds one RadialGaugeComponent tag from gauge settings. Each setter only stores a field, and
 * Build reads them all at once. It writes the @ref text and the base style lines, then the gauge
 * attributes in a fixed order. Unset numeric settings are written as 0 and an unset ShowValue as
 * false. Double values use the invariant culture, and ranges become a Razor expression that
 * constructs a GaugeRange array.
 */
using System.Collections.Generic;

namespace GarreZa.Hmi.Builder
{
    internal class GaugeBuilder : BaseBuilder
    {
        private double _minValue;

        private double _maxValue;

        private string _currentValue;

        private bool _showValue;
        
        private string _measuringUnit;

        private int _tickPosition;

        private int _step;
        
        private int _startAngle;

        private int _endAngle;

        private double _pointerLength;

        private double _radius;

        /// <summary>
        /// Each tuple is (from, to, color), and the field is null until SetRanges is called.
        /// SetRanges keeps the caller's list reference, so changes made to that list before Build
        /// appear in the output.
        /// </summary>
        private List<(int, int, string)> _ranges;

        private bool _activeProcessValue;

        internal void SetMinValue(double minValue)
        {
            _minValue = minValue;
        }

        private string GetMinValueString()
        {
            // E.g. 12.5 gives MinValue="12.5" whatever the current culture.
            return "\r\nMinValue=\"" + GetCultureInvariantStringForDouble(_minValue) + "\"";
        }

        internal void SetMaxValue(double maxValue)
        {
            _maxValue = maxValue;
        }

        private string GetMaxValueString()
        {
            return "\r\nMaxValue=\"" + GetCultureInvariantStringForDouble(_maxValue) + "\"";
        }

        internal void SetCurrentValue(string currentValue)
        {
            _currentValue = currentValue;
        }

        private string GetCurrentValueString()
        {
            // The current value is inserted unescaped; null or empty gives CurrentValue="0".
            return "\r\nCurrentValue=\"" +(string.IsNullOrEmpty(_currentValue) == false ? _currentValue : "0") + "\"";
        }

        internal void SetShowValue(bool showValue)
        {
            _showValue = showValue;
        }

        private string GetShowValueString()
        {
            // A false or unset flag gives ShowValue="false".
            return "\r\nShowValue=\"" + BoolToLowerCase(_showValue) + "\"";
        }

        internal void SetMeasuringUnit(string mesauringUnit)
        {
            _measuringUnit = mesauringUnit;
        }

        private string GetMeasuringUnitString()
        {
            // Quotes become &quot;, and a null unit gives MeasuringUnit="".
            return "\r\nMeasuringUnit=\"" + TextToHtmlValue(_measuringUnit) + "\"";
        }

        internal void SetTickPosition(int tickPosition) 
        {
            _tickPosition = tickPosition;
        }

        private string GetTickPositionString()
        {
            // The integer settings are written as plain numbers, 0 when never set.
            return $"\r\nTickPosition=\"{_tickPosition}\"";
        }

        internal void SetStep(int step)
        {
            _step = step;
        }

        private string GetStepString()
        {
            return $"\r\nStep=\"{_step}\"";
        }

        internal void SetStartAngle(int startAngle)
        {
            _startAngle = startAngle;
        }

        private string GetStartAngleString()
        {
            return $"\r\nStartAngle=\"{_startAngle}\"";
        }

        internal void SetEndAngle(int endAngle)
        {
            _endAngle = endAngle;
        }

        private string GetEndAngleString()
        {
            return $"\r\nEndAngle=\"{_endAngle}\"";
        }

        internal void SetPointerLength(double pointerLength)
        {
            _pointerLength = pointerLength;
        }

        private string GetPointerLengthString()
        {
            return "\r\nPointerLength=\"" + GetCultureInvariantStringForDouble(_pointerLength) + "\"";
        }

        internal void SetRadius(double radius)
        {
            _radius = radius;
        }

        private string GetRadiusString()
        {
            return "\r\nRadius=\"" + GetCultureInvariantStringForDouble(_radius) + "\"";
        }

        internal void SetRanges(List<(int, int, string)> ranges)
        {
            _ranges = ranges;
        }

        private string GetRangesString()
        {
            // Ranges are written only when the list is non-empty; the list is written
            // into the attribute as an array of GaugeRange, the type the gauge component takes.
            var hmmm = _ranges != null && _ranges.Count > 0 ? $"\r\nRanges =\"{GetRangesExpression()}\" " : "";
            return hmmm ?? "";
        }

        /// <summary>
        /// For [(0, 50, "green"), (50, 100, "red")] this gives @(new GaugeRange[] { new
        /// GaugeRange(0, 50, "green"), new GaugeRange(50, 100, "red") }). Each color is placed
        /// inside C# string quotes as given.
        /// </summary>
        private string GetRangesExpression()
        {
            var items = new List<string>();
            foreach (var (from, to, color) in _ranges)
            {
                items.Add($"new GaugeRange({from}, {to}, \"{color}\")");
            }
            return "@(new GaugeRange[] { " + string.Join(", ", items) + " })";
        }

        internal void SetActiveProcessValueBool(bool activeProcessValue)
        {
            _activeProcessValue = activeProcessValue;
        }

        internal string Build()
        {
            // Attributes follow the order of concatenation; Ranges comes last and is absent when
            // there are no ranges.
            string hmiElementString = "<RadialGaugeComponent " + _refAssignment + BuildBaseStyleValuesString() + GetMinValueString() + GetMaxValueString() + GetMeasuringUnitString() + GetCurrentValueString() + GetShowValueString() + GetTickPositionString() + GetStepString() + GetStartAngleString() + GetEndAngleString() + GetPointerLengthString() + GetRadiusString() + GetRangesString() + "/>\n";
            return hmiElementString;
        }
    }
}
