/*
 * Shakes the main camera and checks that five frames later it has moved in x or y but kept its z,
 * and that ten frames after that it is back where it began.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    [Fact]
    public void ShakeMovesTheCameraWhileItLastsAndPutsItBack()
    {
        Vector3 start = Camera.main.transform.position;
        Camera.main.GetComponent<ShakeTest>().ShakeCamera(0.5f, 0.2f);
        Play("*5");
        Vector3 during = Camera.main.transform.position;
        Assert.True(during.x != start.x || during.y != start.y);
        Assert.Equal(start.z, during.z);
        Play("*10");
        Assert.Equal(start, Camera.main.transform.position);
    }
}
