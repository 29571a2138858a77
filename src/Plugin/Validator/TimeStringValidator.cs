/*
 * Validates an hours-and-minutes string such as 09:30 with FluentValidation: the value must be
 * non-empty, non-null and match the pattern.
 */
using FluentValidation;
using System.Text.RegularExpressions;

namespace Plugin.App.Validator
{
    /// <summary>
    ///     Валидатор для строки
    /// </summary>
    public class TimeStringValidator : AbstractValidator<string>
    {
        /// <inheritdoc />
        public TimeStringValidator()
        {
            RuleFor(timeString => timeString)
                .NotEmpty()
                .NotNull()
                .Must(BeValidTime);
        }

        /// <summary>
        ///     Проверка времени на часы и минуты
        /// </summary>
        /// <param name="timeString">HH:mm</param>
        /// <returns></returns>
        private bool BeValidTime(string timeString)
        {
            // Hour 0–23 and minute 0–59, each with an optional leading digit. "9:5" and "23:59"
            // pass; "24:00", "12:60" and "12:30:00" fail.
            var timeRegex = "^([01]?[0-9]|2[0-3]):([0-5]?[0-9])$";
            
            return Regex.IsMatch(timeString, timeRegex);
        }

        /// <inheritdoc />
        public new FluentValidation.Results.ValidationResult Validate(string timeString)
        {
            // Null becomes empty, so it fails NotEmpty instead of throwing, and newlines are
            // stripped ("12:30\n" validates as "12:30"). This runs only through a
            // TimeStringValidator reference, because the method hides the base Validate rather
            // than overriding it.
            timeString = timeString ?? string.Empty;
            timeString = timeString.Replace("\n", "");
            
            return base.Validate(timeString);
        }
    }
}
