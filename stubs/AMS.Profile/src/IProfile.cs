// Stands in for the third-party AMS.Profile library (IReadOnlyProfile, IProfile): only the members
// Galretia calls, written from those callers.
namespace AMS.Profile
{
	/// <summary>
	/// A profile of named sections holding named entries.
	/// </summary>
	public interface IReadOnlyProfile
	{
		string Name { get; }

		/// <summary>
		/// Returns the stored text, or null when the section or entry is missing.
		/// </summary>
		object GetValue(string section, string entry);

		string GetValue(string section, string entry, string defaultValue);

		int GetValue(string section, string entry, int defaultValue);

		double GetValue(string section, string entry, double defaultValue);

		bool GetValue(string section, string entry, bool defaultValue);

		string[] GetSectionNames();

		string[] GetEntryNames(string section);

		bool HasSection(string section);
	}

	public interface IProfile : IReadOnlyProfile
	{
		void SetValue(string section, string entry, object value);
	}
}
