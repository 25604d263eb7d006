/*
 * Describes one report: its name, provider type, input and output types, display text, permission,
 * icon and a free-form property bag. The constructor validates the required values and fills
 * defaults for display name and permission.
 */
using System;
using System.Collections.Generic;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.Reporting
{
    public class ReportDefinition : IHasNameWithLocalizableDisplayName
    {
        /// <summary>
        /// Enforced by the constructor through Check.NotNullOrWhiteSpace on the name.
        /// </summary>
        public const int MaxNameLength = 128;
        public string Name { get; }

        private ILocalizableString _displayName;

        public ILocalizableString DisplayName
        {
            get => _displayName;
            // Null is rejected here, so DisplayName stays non-null after construction.
            set => _displayName = Check.NotNull(value, nameof(value));
        }

        public ILocalizableString Description { get; set; }
        public string Icon { get; set; }
        public string PermissionName { get; set; }
        public Type ReportProviderType { get; }
        public string DefaultReportName { get; }
        public Type InputType { get; }
        public Type OutputType { get; }
        public string DefaultCultureName { get; }

        /// <summary>
        /// Reading a missing key gives the default value instead of throwing, and setting adds or
        /// overwrites the entry.
        /// </summary>
        public object this[string name]
        {
            get => Properties.GetOrDefault(name);
            set => Properties[name] = value;
        }

        public Dictionary<string, object> Properties { get; }

        public ReportDefinition(
            string name,
            Type reportProviderType,
            Type inputType,
            Type outputType,
            ILocalizableString displayName = null,
            ILocalizableString description = null,
            string defaultCultureName = null,
            string permissionName = null,
            string icon = null)
        {
            Name = Check.NotNullOrWhiteSpace(name, nameof(name), maxLength: MaxNameLength);
            ReportProviderType = Check.NotNull(reportProviderType, nameof(reportProviderType));
            // Derived from the provider type through ReportNameAttribute, independent of the name
            // passed in.
            DefaultReportName = ReportNameAttribute.GetDefaultReportName(reportProviderType);
            InputType = Check.NotNull(inputType, nameof(inputType));
            OutputType = Check.NotNull(outputType, nameof(outputType));
            // Without a display name, the fixed text of the name is used.
            DisplayName = displayName ?? new FixedLocalizableString(Name);
            Description = description;
            DefaultCultureName = defaultCultureName;
            // Null falls back to "Reports". GroupDefinition.AddReport always passes a non-null
            // value, so this fallback applies to direct construction only.
            PermissionName = permissionName ?? "Reports";
            Icon = icon;
            Properties = new Dictionary<string, object>();
        }

        /// <summary>
        /// Returns the same instance so calls can be chained.
        /// </summary>
        public virtual ReportDefinition WithProperty(string key, object value)
        {
            Properties[key] = value;
            return this;
        }

        public override string ToString()
        {
            return $"[{nameof(ReportDefinition)} {Name}]";
        }
    }
}
