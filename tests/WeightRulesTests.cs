/*
 * Checks the weight tables for external inputs, inquiries and outputs and for internal and
 * external files. The cases sit on each side of every DET band edge and every FTR or RET band
 * edge, and one case uses zero DETs.
 */
using Utilities;
using Xunit;

/// <summary>
/// The weight tables every count rests on, at the edges of their bands.
/// </summary>
public class WeightRulesTests
{
    /// <summary>
    /// Input DET bands change between 4 and 5 and between 15 and 16, with FTR edges at 1, 2 and 3;
    /// for example, 15 DETs with 3 FTRs give 6.
    /// </summary>
    [Theory]
    [InlineData(4, 1, 3), InlineData(4, 2, 3), InlineData(4, 3, 4)]
    [InlineData(5, 1, 3), InlineData(15, 2, 4), InlineData(15, 3, 6)]
    [InlineData(16, 1, 4), InlineData(16, 2, 6), InlineData(16, 3, 6)]
    [InlineData(0, 2, 0)]
    public void ExternalInputs(int dets, int ftrs, int fps)
    {
        // No DETs give no points, whatever the FTR count.
        Assert.Equal(fps, UtilitiesForEIs.GetNumberOfFPs(dets, ftrs));
    }

    /// <summary>
    /// Inquiry DET bands change at 5/6 and 19/20, with FTR edges at 1, 2–3 and 4. Outputs use the
    /// same edges, with every weight one higher: 4, 5 and 7 instead of 3, 4 and 6.
    /// </summary>
    [Theory]
    [InlineData(5, 1, 3), InlineData(5, 3, 3), InlineData(5, 4, 4)]
    [InlineData(6, 1, 3), InlineData(19, 2, 4), InlineData(19, 4, 6)]
    [InlineData(20, 1, 4), InlineData(20, 3, 6), InlineData(20, 4, 6)]
    [InlineData(0, 1, 0)]
    public void ExternalInquiries(int dets, int ftrs, int fps)
    {
        Assert.Equal(fps, UtilitiesForEQs.GetNumberOfFPs(dets, ftrs));
    }

    [Theory]
    [InlineData(5, 1, 4), InlineData(5, 3, 4), InlineData(5, 4, 5)]
    [InlineData(6, 1, 4), InlineData(19, 2, 5), InlineData(19, 4, 7)]
    [InlineData(20, 1, 5), InlineData(20, 3, 7), InlineData(20, 4, 7)]
    [InlineData(0, 1, 0)]
    public void ExternalOutputs(int dets, int ftrs, int fps)
    {
        Assert.Equal(fps, UtilitiesForEOs.GetNumberOfFPs(dets, ftrs));
    }

    /// <summary>
    /// File DET bands change at 19/20 and 50/51, with RET edges at 1, 2–5 and 6. Internal files
    /// weigh 7, 10 or 15, and external ones weigh 5, 7 or 10 on the same edges.
    /// </summary>
    [Theory]
    [InlineData(19, 1, 7), InlineData(19, 5, 7), InlineData(19, 6, 10)]
    [InlineData(20, 1, 7), InlineData(50, 2, 10), InlineData(50, 6, 15)]
    [InlineData(51, 1, 10), InlineData(51, 5, 15), InlineData(51, 6, 15)]
    [InlineData(0, 1, 0)]
    public void InternalLogicalFiles(int dets, int rets, int fps)
    {
        Assert.Equal(fps, UtilitiesForILFs.GetNumberOfFPs(dets, rets));
    }

    [Theory]
    [InlineData(19, 1, 5), InlineData(19, 5, 5), InlineData(19, 6, 7)]
    [InlineData(20, 1, 5), InlineData(50, 2, 7), InlineData(50, 6, 10)]
    [InlineData(51, 1, 7), InlineData(51, 5, 10), InlineData(51, 6, 10)]
    [InlineData(0, 1, 0)]
    public void ExternalInterfaceFiles(int dets, int rets, int fps)
    {
        Assert.Equal(fps, UtilitiesForEIFs.GetNumberOfFPs(dets, rets));
    }
}
