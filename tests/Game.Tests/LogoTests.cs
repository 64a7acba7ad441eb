/*
 * Logo scene tests. After Host.Start they time the logo sequence with Host.Wait and check the
 * screen dump, the camera background colour and the loaded level name. They also check the Escape
 * quit popup, whose texts are looked up through ScriptManager labels.
 */
using UnityEngine;
using Xunit;

public class LogoTests : GameTest
{
	Camera LogoCamera()
	{
		return GameObject.Find("UI Root/Camera").GetComponent<Camera>();
	}

	[Fact]
	public void LogoShowsBothLogosThenLoadsTitle()
	{
		Host.Start();
		Assert.Contains("Logo_GooglePlay", Show());
		Assert.Equal(Color.white, LogoCamera().backgroundColor);

		Host.Wait(3);
		Assert.Contains("Logo_Drarolio", Show());
		// For the second logo the background changes from white to a colour whose red channel is
		// 0.
		Assert.Equal(0f, LogoCamera().backgroundColor.r);

		Host.Wait(4);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.DoesNotContain("Exception", Errors.ToString());
	}

	[Fact]
	public void EscapeOpensQuitPopupAndNoClosesIt()
	{
		Host.Start();
		Assert.DoesNotContain(ScriptManager.Instance.GetLabel(214), Show());

		Run("key Escape");
		string screen = Show();
		Assert.Contains(ScriptManager.Instance.GetLabel(214), screen);
		Assert.Contains(ScriptManager.Instance.GetLabel(104), screen);
		Assert.Contains(ScriptManager.Instance.GetLabel(105), screen);

		// While the quit popup is open, the scene stays on Logo even after seven seconds. It
		// reaches Title one second after No closes the popup.
		Host.Wait(7);
		Assert.Equal("Logo", Application.loadedLevelName);

		Assert.Null(Host.Click("Button (no)"));
		Assert.DoesNotContain(ScriptManager.Instance.GetLabel(214), Show());
		Host.Wait(1);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void YesOnQuitPopupEndsTheProgram()
	{
		Host.Start();
		Run("key Escape");
		// Host.Execute returns false once the program has begun quitting.
		Assert.True(Host.Execute("click Button (yes)", Output) == false);
		Assert.True(Application.isQuitting);
	}
}
