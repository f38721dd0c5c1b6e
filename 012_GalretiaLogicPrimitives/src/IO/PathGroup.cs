namespace Galretia.Logic.Primitives.IO
{
	/// <summary>
	/// The user, administrator and predefined folders of one kind of file (presets, paper
	/// formats, printer presets). Changing a folder raises PathsChanged.
	/// </summary>
	public class PathGroup
	{
		public delegate void PathsChangedHandler();

		private string user;
		private string admin;
		private string predefined;

		public event PathsChangedHandler PathsChanged;

		public static PathGroup Create(string user, string admin, string predefined)
		{
			return new PathGroup { user = user, admin = admin, predefined = predefined };
		}

		public string User
		{
			get { return user; }
			set { Change(ref user, value); }
		}

		public string Admin
		{
			get { return admin; }
			set { Change(ref admin, value); }
		}

		public string Predefined
		{
			get { return predefined; }
			set { Change(ref predefined, value); }
		}

		private void Change(ref string path, string value)
		{
			if (path == value)
				return;
			path = value;
			PathsChangedHandler handler = PathsChanged;
			if (handler != null)
				handler();
		}
	}
}
