/*
 * Checks each agent call by the JNI calls it leaves behind: Calls starts a JniCallLog, runs the
 * action and keeps only the calls on the agent's Java class, as strings, so each test pins the
 * exact signatures, arguments and order.
 */
using Java.Interop;
using Prisatix.MAUI;
using Native = Prisatix.MAUI.Binding.Android.Prisatix;

namespace DALSALIN.MAUI.Tests;

// The Prisatix agent calls of App() and the README, as the Java agent receives them over JNI.
public class AgentTests
{
    const string Java = "com/prisatix/android/agent/Prisatix";
    const string Level = "com/prisatix/android/agent/conf/DataCollectionLevel";

    static string[] Calls(Action act)
    {
        var log = JniCallLog.Start();
        act();
        return log.Calls.Where(c => c.Class == Java).Select(c => c.ToString()).ToArray();
    }

    [Fact]
    public void StartHandsTheAgentTheApplicationAndANewConfiguration()
    {
        // Objects built for the call show as "new" and their Java class, so this pins that startup
        // gets a fresh Application and Configuration.
        Assert.Equal(new[] { $"{Java}.startup(Landroid/app/Application;Lcom/prisatix/android/agent/conf/Configuration;)V(new android/app/Application, new com/prisatix/android/agent/conf/Configuration)" },
            Calls(() => Agent.Instance.Start()));
    }

    [Theory]
    [InlineData(DataCollectionLevel.Off, false, "OFF", "false")]
    [InlineData(DataCollectionLevel.Performance, true, "PERFORMANCE", "true")]
    public void PrivacyOptionsSetTheLevelAndCrashReporting(DataCollectionLevel level, bool crashes, string javaLevel, string javaCrashes)
    {
        // The enum reaches Java as the constant of the same name and the bool as true or false, in
        // two calls with the level first.
        Assert.Equal(new[] { $"{Java}.setDataCollectionLevel(L{Level};)V({Level}.{javaLevel})", $"{Java}.setCrashReportingOptedIn(Z)V({javaCrashes})" },
            Calls(() => Agent.Instance.ApplyUserPrivacyOptions(new UserPrivacyOptions(level, crashes))));
    }

    [Fact]
    public void IdentifyUserPassesTheUserId()
    {
        Assert.Equal(new[] { $"{Java}.identifyUser(Ljava/lang/String;)V(\"janedoe\")" }, Calls(() => Native.IdentifyUser("janedoe")));
    }

    [Fact]
    public void ReportErrorPassesTheNameAndCode()
    {
        Assert.Equal(new[] { $"{Java}.reportError(Ljava/lang/String;I)V(\"Payment failed\", 402)" }, Calls(() => Native.ReportError("Payment failed", 402)));
    }
}
