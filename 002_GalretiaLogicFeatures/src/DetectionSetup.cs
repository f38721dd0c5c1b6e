using System.Drawing;
using Galretia.Logic.TaskEngine;

namespace Galretia.Logic.Features
{
	/// <summary>
	/// Given to worker threads to setup their respective detection engines.
	/// Contains everything needed to instantiate these engines & tasks.
	/// </summary>
	internal class DetectionSetup
	{
		
		/// <summary>
		/// Make our life easier by initializing everything ahead.
		/// </summary>
		/// <param name="engine"></param>
		/// <param name="viewerArea"></param>
		/// <param name="viewerZoom"></param>
		/// <param name="viewerRotate"></param>
		/// <param name="viewerMirror"></param>
		public DetectionSetup(ManagedTaskEngine engine, Rectangle viewerArea, double viewerZoom, double viewerRotate, bool viewerMirror)
		{
			// The values are set once here and the setters are private, so a worker cannot change
			// a setup it shares with another.
			this.Engine = engine;
			this.ViewerArea = viewerArea;
			this.ViewerRotate = viewerRotate;
			this.ViewerZoom = viewerZoom;
			this.ViewerMirror = viewerMirror;
		}
		
		public ManagedTaskEngine Engine { get; private set; }
		public Rectangle ViewerArea { get; private set; }
		public double ViewerZoom { get; private set; }
		public double ViewerRotate { get; private set; }
		public bool   ViewerMirror { get; private set; }
	}
}
