using System.Security.Principal;

namespace Galretia.Logic.Primitives
{
	public static class SystemUser
	{
		/// <summary>
		/// True when the process runs as a member of the administrators group; admin-wide presets
		/// and paper formats are then written and deleted instead of the user's own.
		/// </summary>
		public static bool HasAdminRights
		{
			get
			{
				using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
				{
					return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
				}
			}
		}
	}
}
