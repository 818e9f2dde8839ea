/*
 * Keeps one shared registry of processes started from file paths, so a file can be opened with its
 * associated program and later closed by the same path. Opening a path first closes whatever
 * process is stored under it. Closing removes and disposes the entry. Errors in both are
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Shared.ProcessHolder;

public class ProcessHolder
{
    /// <summary>
    /// The single instance is built on the first read of CurrentHolder.
    /// </summary>
    private static readonly Lazy<ProcessHolder> _lazyStorage = new Lazy<ProcessHolder>(CreateHolder);
    /// <summary>
    /// Keys are the paths exactly as callers pass them.
    /// </summary>
    private Dictionary<string, Process> _processes;
    public static ProcessHolder CurrentHolder => _lazyStorage.Value;

    private ProcessHolder()
    {
        _processes = new Dictionary<string, Process>();
    }
    private static ProcessHolder CreateHolder()
    {
        return new ProcessHolder();
    }

    public void NewProcess(string fileName)
    {
        CloseProcess(fileName);
        if(System.IO.File.Exists(fileName)) {
            try {
                var process = new Process();
                process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(fileName);
                // Shell execute lets a document open in its associated application. If Start
                // throws, nothing is registered.
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.FileName = fileName;
                process.Start();
                _processes[fileName] = process;
            }
            catch { }
        }
    }
    public bool CloseProcess(string fileName)
    {
        try
        {
            // When the key is absent, process stays null, so the next check also fails and false
            // is returned.
            if (_processes.TryGetValue(fileName, out var process) && process.HasExited)
            {
                _processes.Remove(fileName);
                process.Dispose();
                return false;
            }
            // If CloseMainWindow returns false, a running process stays registered.
            if (process != null && process.StartTime < DateTime.Now && process.CloseMainWindow())
            {
                var removed = _processes.Remove(fileName);
                process.Dispose();
                return removed;
            }
        }
        catch { }
        return false;
    }
    public void CloseAll()
    {
        foreach (var fileName in _processes.Keys) 
        { 
            this.CloseProcess(fileName);
        }
    }
}
