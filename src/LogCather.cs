/*
 * Collects log messages from Application.logMessageReceived into three lists by severity, merging
 * repeats into one entry with a count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Catches the log for the log panel: errors, warnings and plain logs, a repeat raising its count.
/// </summary>
public class LogCather : MonoBehaviour {
	public class LogData {
		public string log;
		public string stack;
		public int count;
	}

	public static LogCather instance;
	public List<LogData> errorOutput = new List<LogData>();
	public List<LogData> warningOutput = new List<LogData>();
	public List<LogData> logOutput = new List<LogData>();

	void Awake(){
		instance = this;
		Application.logMessageReceived += OnLogMessageReceived;
	}

	void OnLogMessageReceived(string condition,string stackTrace,LogType type){
		List<LogData> output = logOutput;
		// Error, Exception and Assert share the error list, Warning goes to the warning list, and
		// every other type goes to the plain log list.
		if(type == LogType.Error || type == LogType.Exception || type == LogType.Assert){
			output = errorOutput;
		}else if(type == LogType.Warning){
			output = warningOutput;
		}
		// A message counts as a repeat only when both its text and its stack trace match; the same
		// text from another stack gets a new entry.
		for(int i = 0; i < output.Count;++i){
			if(output[i].log == condition && output[i].stack == stackTrace){
				output[i].count++;
				return;
			}
		}
		output.Add(new LogData{log = condition,stack = stackTrace,count = 1});
	}
}
