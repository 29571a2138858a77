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
        ///     Проверка времени на часы и минутыы
        /// </summary>
        /// <param name="timeString">HH:mm</param>
        /// <returns></returns>
        private bool BeValidTime(string timeString)
        {
            var TimeRegex = "^([01]?[0-9]|2[0-3]):([0-5]?[0-9])$";
            
            return Regex.IsMatch(timeString, TimeRegex);
        }

        /// <inheritdoc />
        public new FluentValidation.Results.ValidationResult Validate(string context)
        {
            context = context ?? string.Empty;
            context = context.Replace("\n", "");
            
            return base.Validate(context);
        }
    }
}
