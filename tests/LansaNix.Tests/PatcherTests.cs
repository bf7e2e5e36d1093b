namespace LansaNix.Tests;

public class PatcherTests
{
    [Fact]
    public void PathRules_refuses_a_path_that_leaves_the_folder()
    {
        Assert.ThrowsAny<Exception>(() => LansaNix.Patcher.PathRules.ValidateRelative("../outside.txt"));
    }
}
