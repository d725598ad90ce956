/*
 * Static log, warning and error methods, each optionally taking a Unity context object; every body
 * here is empty, so calls return without doing anything.
 */
#define LOG

using UnityEngine;
using System;

public class ssLogger
{
	public ssLogger()
	{
	}
	
	
	
	public static void Log ( System.Object message ) { }
	public static void Log ( System.Object message, UnityEngine.Object context ) { }
	public static void LogWarning ( System.Object message ) { }
	public static void LogWarning ( System.Object message , UnityEngine.Object context ) { }
	public static void LogError ( System.Object message ){ }
	public static void LogError ( System.Object message , UnityEngine.Object context ) { }
}
