// The project's own interface over the text control; 071 (TargetArea) implements it.
using C1.C1Zip;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System;
using TXTextControl;
using Vallalia.Framework;
using Vallalia.Utility;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTargetArea
	{
		ITxTargetItem Begin { get; }
		ITxTargetItem End { get; }
		string Kuerzel { get; }
		bool UserEdit { get; }
		string ValueSelektionKey { get; }
		bool Contains(int inputPosition);
	}
}
