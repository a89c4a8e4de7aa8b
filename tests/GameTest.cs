using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a new install, seeded, in English, with the output captured.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		Engine.Reset();
		UnityEngine.Random.InitState(1);
	}

	public void Dispose()
	{
		// Lets the coin sound's one-second lock, a static, run out before the next test.
		Engine.RunSeconds(1.5f);
		Console.SetOut(console);
		Assert.Empty(Engine.Errors);
	}

	protected string Printed { get { return output.ToString(); } }

	/// <summary>A first launch, through the welcome draw and bonus to Home.</summary>
	protected void Launch()
	{
		Host.Launch();
		Engine.RunSeconds(30);
	}

	/// <summary>A later launch on the same saves.</summary>
	protected string Relaunch()
	{
		Assert.Empty(Engine.Errors);
		Engine.Reset(true);
		Host.Launch();
		return Do("wait 8");
	}

	/// <summary>Runs the example's commands and returns what they printed.</summary>
	protected string Do(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in lines) Host.Do(line);
		return output.ToString().Substring(from);
	}

	protected string Swipes(int count)
	{
		return Do(Enumerable.Repeat("swipe down", count).ToArray());
	}

	protected static T Find<T>(string name)
	{
		return Engine.Objects().First(g => g.name == name).GetComponent<T>();
	}
}
