/*
 * Declares UpdateFinanzamt, an internal class marked Serializable that has no fields, properties
 * or methods.
 */
using System;
using System.ComponentModel.Design;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

using VALLALIA = Vallalia;
using Vallalia;
using DrariRia;


namespace DrariRia.Update
{
    [Serializable]	
	internal class UpdateFinanzamt
	{

    }
}
