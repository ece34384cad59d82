/*
 * Runs one easing curve, a Catmull-Rom spline, a gzip round trip and an Async chain as a game
 * would, and prints each result to the console.
 */
using System;
using Fennelia.Utilities;
using Unity.Mathematics;

// A few of the library's jobs, called as a game would call them.
Console.WriteLine($"CubicEaseInOut at 0.25: {Curves.CubicEaseInOut.Evaluate(0.25f)}");

var spline = new CatmullRomSpline2D(new[] { new float2(0, 0), new float2(1, 1), new float2(2, 0) }, 10);
var point = spline.Evaluate(0.5f);
Console.WriteLine($"Spline point at 0.5: ({point.x}, {point.y}), world length {spline.worldLength}");

var gzip = new GzipCompressionUtility();
var packed = gzip.Compress("Hello, Fennelia!");
Console.WriteLine($"Gzip round trip: {gzip.Decompress(packed)} ({packed.Length} bytes)");

var load = new Async<int>();
load.Then(value => value * 2).Then(value => Console.WriteLine($"Async chain: 21 doubled is {value}"));
// The value given to Complete runs down the chain: the first handler makes 42 from 21, and the
// second prints it.
load.Complete(21);
