// Stand-in for the reader platform (Brimerel.MIP.Platform.Domain), not the real platform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// How serious a validation entry is, from least to most.
    /// </summary>
    public enum Severity
    {
        /// <summary>For information only.</summary>
        Info,

        /// <summary>A problem with the step.</summary>
        Warning,

        /// <summary>A serious problem.</summary>
        Error
    }

    /// <summary>
    /// Where a validation entry comes from.
    /// </summary>
    public enum ValidationErrorCategory
    {
        /// <summary>From the values that the user set.</summary>
        Dynamic
    }

    /// <summary>
    /// One entry of a validation.
    /// </summary>
    public class ValidationError
    {
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        public ValidationErrorCategory Category { get; set; }

        /// <summary>
        /// Gets or sets the severity.
        /// </summary>
        public Severity Severity { get; set; }

        /// <summary>
        /// Gets or sets the name of the property at fault.
        /// </summary>
        public string Property { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the step at fault.
        /// </summary>
        public Guid StepId { get; set; }
    }

    /// <summary>
    /// Extensions of validation entry lists.
    /// </summary>
    public static class ValidationErrorExtensions
    {
        /// <summary>
        /// Returns a new list of the entries, the most severe first.
        /// </summary>
        /// <param name="errors">The entries.</param>
        public static List<ValidationError> SortBySeverity( this List<ValidationError> errors )
        {
            return errors.OrderByDescending( e => e.Severity ).ToList();
        }
    }

    /// <summary>
    /// The kinds of pre-execution entry.
    /// </summary>
    public enum PreExecutionInformationType
    {
        /// <summary>The protocol cannot run.</summary>
        Error
    }

    /// <summary>
    /// One entry of the check made before a protocol runs.
    /// </summary>
    public class PreExecutionInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreExecutionInformation" /> class.
        /// </summary>
        /// <param name="type">The kind of entry.</param>
        public PreExecutionInformation( PreExecutionInformationType type )
        {
            Type = type;
        }

        /// <summary>
        /// Gets the kind of entry.
        /// </summary>
        public PreExecutionInformationType Type { get; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// What the platform must read from the instrument before a protocol runs.
    /// </summary>
    public class PreExecutionCheckRequest
    {
        /// <summary>
        /// Gets or sets whether the installed photometric filters are read.
        /// </summary>
        public bool AskPhotometricFilters { get; set; }
    }
}
