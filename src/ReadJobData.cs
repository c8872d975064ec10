/*
 * Pairs a table file path with the callback that parses that file's reader and stream.
 */
using System;
using System.IO;

public class ReadJobData
{
	public string tableDBPath = string.Empty;

	public  Action<BinaryReader, MemoryStream> action;

	public ReadJobData(string path, Action<BinaryReader, MemoryStream> act){
		tableDBPath = path;
		action = act;
	}
}
