/*
 * Runs a multipage scan and moves each result into its own subfolder of a per-instance temp
 * directory, keeping the temp-file manager registration in step with the move. Dispose deletes
 * every scanned file and the whole directory tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Vallalia.IO;
using Vallalia.Kanzlei.Scan;

namespace Vallalia.Rechnungswesen;

public sealed class ReweStapelScan : IDisposable
{
  private IWin32Window owner;
  private readonly long firmaId;
  private readonly string laufwerk;
  private string scanTempDirectory;
  private readonly List<string> scanTempDirectories;
  private readonly List<string> scanTempFiles;

  public ReweStapelScan(IWin32Window owner)
  {
    this.owner = owner;
    scanTempDirectories = new List<string>();
    scanTempFiles = new List<string>();
  }

  public ReweStapelScan(IWin32Window owner, string laufwerk, long firmaId) : this(owner)
  {
    this.laufwerk = laufwerk;
    this.firmaId = firmaId;
  }

  public bool ScanMultipage(out string tempFileName)
  {
    string input, output;

    // Without laufwerk, the scan call is made without drive and firmaId; a failure in either call
    // leaves tempFileName null.
    if (string.IsNullOrEmpty(laufwerk))
    {
      if (!VallaliaStapelScan.ScanMultipage(owner, out input, out output))
      {
        tempFileName = null;
        return false;
      }
    }
    else
    {
      if (!VallaliaStapelScan.ScanMultipage(laufwerk, firmaId, owner, out input, out output))
      {
        tempFileName = null;
        return false;
      }
    }

    // Registered before the move, so the input stays tracked if the move throws; afterwards the
    // registration is switched to the new path.
    TempFileManager.AddTempFile(input, false);

    var fileName = System.IO.Path.Combine(CheckCreateTempDirectory(), output);
    System.IO.File.Move(input, fileName);

    TempFileManager.RemoveTempFile(input);
    TempFileManager.AddTempFile(fileName, false);

    tempFileName = fileName;
    scanTempFiles.Add(tempFileName);

    return true;
  }

  private string CheckCreateTempDirectory()
  {
    if (string.IsNullOrEmpty(scanTempDirectory))
    {
      do
      {
        // A GUID-named root is created once per instance, and the loop repeats only if that folder
        // already exists.
        scanTempDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "vallaliaReweScan_" + Guid.NewGuid().ToString("N"));
      }
      while (System.IO.Directory.Exists(scanTempDirectory));

      System.IO.Directory.CreateDirectory(scanTempDirectory);
    }

    // Each call creates a fresh subfolder named by count (scan0, scan1 and so on), so successive
    // scans with the same output name never collide in File.Move.
    var newDirectory = System.IO.Path.Combine(scanTempDirectory, "scan" + scanTempDirectories.Count.ToString());
    System.IO.Directory.CreateDirectory(newDirectory);

    scanTempDirectories.Add(newDirectory);

    return newDirectory;
  }

  private void DeleteTempDirectories()
  {
    foreach (var file in scanTempFiles)
    {
      // Registrations are dropped for files that are already gone or were deleted; a file that
      // cannot be deleted stays registered.
      if (!System.IO.File.Exists(file))
      {
        TempFileManager.RemoveTempFile(file);
        continue;
      }

      if (Path.TryDeleteFile(file))
        TempFileManager.RemoveTempFile(file);
    }

    foreach (var dir in scanTempDirectories)
    {
      // Directory errors are swallowed so cleanup continues, and the root is removed last.
      try
      {
        if (System.IO.Directory.Exists(dir))
          System.IO.Directory.Delete(dir, true);
      }
      catch
      { }
    }

    if (!string.IsNullOrEmpty(scanTempDirectory) && System.IO.Directory.Exists(scanTempDirectory))
    {
      try
      {
        System.IO.Directory.Delete(scanTempDirectory, true);
      }
      catch
      { }
    }
  }

  public void Dispose()
  {
    owner = null;
    DeleteTempDirectories();
  }
}
