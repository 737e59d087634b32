using System.Windows.Forms;
using Xunit;
using Zalvifen;

public class ResourceTests
{
    [Fact]
    public void FormsTakeTheirTextsAndImagesFromTheEmbeddedResources()
    {
        using (PasswordUserControl logOn = new PasswordUserControl())
            Assert.StartsWith("Welcome.", logOn.WelcomeLabel.Text);
        using (FinderForm finder = new FinderForm())
            Assert.NotNull(finder.OkButton.Image);
    }
}
