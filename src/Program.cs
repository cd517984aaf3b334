using System;
using System.Windows.Forms;
using Lines;
namespace Lines
{
	static class Program
	{

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[MTAThread]
		static void Main()
		{
			// Runs the message loop until the main form closes; returning ends the program.
			Application.Run(new frmMain());
		}
	}
}
