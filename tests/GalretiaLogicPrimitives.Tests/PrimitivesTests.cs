using System;
using System.IO;
using AMS.Profile;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.History;
using Xunit;

namespace Galretia.Logic.Primitives.Tests
{
	public class PrimitivesTests
	{
		[Fact]
		public void ConvertsBetweenUnitsAndBack()
		{
			Assert.Equal(8.5, GalretiaUnits.Convert(215.9, unitType.Millimeter, unitType.Inch, 0), 9);
			Assert.Equal(816, GalretiaUnits.Convert(21.59, unitType.Centimeter, unitType.hd96_coordinates, 0), 9);

			GalretiaUnits.CurrentUnits = unitType.Millimeter;
			GalretiaUnits.Scan.CurrentDpi = 300;
			double mm = GalretiaUnits.Scan.ConvertToCurrent(600, unitType.Pixels);
			Assert.Equal(50.8, mm, 9);
			Assert.Equal(600, GalretiaUnits.Scan.ConvertFromCurrent(mm, unitType.Pixels), 9);
			Assert.Equal(mm, GalretiaUnits.Scan.ConvertToCurrent(mm, unitType.File));
		}

		[Fact]
		public void CompoundActionUndoesAndRedoesAsOneStep()
		{
			var history = HistoryActionManager.Instance;
			int a = 0, b = 0;
			history.HistoryActions.Add(Set(1, () => a = 1, () => a = 0));
			history.HistoryActions.Add(Set(2, () => b = 2, () => b = 0));
			history.SubmitHistoryActions(true);
			Assert.Equal(new[] { 1, 2 }, new[] { a, b });

			Assert.True(history.Undo());
			Assert.Equal(new[] { 0, 0 }, new[] { a, b });
			Assert.True(history.Redo());
			Assert.Equal(new[] { 1, 2 }, new[] { a, b });
			Assert.False(history.Redo());
		}

		static HistoryAction Set(int id, Action doIt, Action undoIt)
		{
			var action = new CallbackBasedHistoryAction(id);
			action.DoCmdHandler += () => { doIt(); return true; };
			action.UndoCmdHandler += () => { undoIt(); return true; };
			return action;
		}

		class NoteProfile : XmlProfileBase
		{
			const string section = "NOTE PROFILE";

			public NoteProfile() : base(2, section) { }

			public NoteProfile(string file) : base(file, section) { }

			public string Note = "";

			public static bool IsNote(string file) { return IsProfile(file, section); }

			protected override bool Load(IReadOnlyProfile profile)
			{
				if (!base.Load(profile))
					return false;
				Note = profile.GetValue(section, "Note", "");
				return profile.GetValue(section, "Version", 0) == 2;
			}

			protected override bool Save(IProfile profile)
			{
				profile.SetValue(section, "Note", Note);
				return base.Save(profile);
			}
		}

		[Fact]
		public void ProfileSavedToFileLoadsBack()
		{
			string file = Path.Combine(Path.GetTempPath(), "PrimitivesTests-" + Guid.NewGuid().ToString("N"), "note.xml");
			Assert.True(new NoteProfile { Note = "A4 portrait" }.Save(file));

			Assert.True(NoteProfile.IsNote(file));
			var loaded = new NoteProfile(file);
			Assert.True(loaded.Load(file));
			Assert.Equal("A4 portrait", loaded.Note);
			Assert.NotNull(new Xml(file).GetValue("NOTE PROFILE", "Creation Time"));

			File.WriteAllText(file, "<profile><section name=\"OTHER\" /></profile>");
			Assert.False(NoteProfile.IsNote(file));
			Assert.False(new NoteProfile(file).Load(file));
		}
	}
}
