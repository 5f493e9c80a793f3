using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		[Fact]
		public void LanguageFilesGiveTheTextsAndOtherLanguagesFallBackToEnglish()
		{
			Game.Fresh();
			Localization.SetLanguageCode("FRA");
			Assert.Equal("Voice", Localization.Translate("menu_voice"));
			Assert.Equal("Oh, COME ON!", Localization.Translate("cutscene_150"));
			ConvoSegment line = new ConvoSegment("guard_", "TALK", "talk", true, "GU0301", "text given by the code");
			Assert.Equal("Heh? Oh! Hooray! We're saved! Schrödinger's Cat is here!", line.dialogueText);
			Assert.Equal("[ MISSING-TEXT for key NO_SUCH_KEY ]", Localization.Translate("NO_SUCH_KEY", out bool found));
			Assert.False(found);
		}
	}
}
