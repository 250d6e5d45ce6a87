/*
 * Checks ChouJiangHelper's pure helpers against fixed inputs. The hash and the URL encoding work
 * on UTF-8 bytes, the timestamp is compared with the current Unix time, and BolNum accepts only
 * strings of exactly eleven digits.
 */
using System;
using ChouJiang;
using Xunit;

// The sign and phone helpers of the lucky wheel.
public class ChouJiangHelperTests {

	readonly ChouJiangHelper helper = new ChouJiangHelper();

	[Fact]
	public void GetMD5IsTheUpperCaseHexMd5OfTheUtf8Text() {
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", helper.GetMD5("abc"));
		Assert.Equal("615DB57AA314529AAA0FBE95B3E95BD3", helper.GetMD5("张三"));
	}

	[Fact]
	public void UrlEncodeWritesEachUtf8ByteAsHex() {
		Assert.Equal("%e5%bc%a0%e4%b8%89", helper.UrlEncode("张三"));
	}

	[Fact]
	public void GetTimeStampCountsSecondsOrMilliseconds() {
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Assert.InRange(long.Parse(helper.GetTimeStamp(true)), now - 2, now + 2);
		// The millisecond stamp is divided by 1000, so both stamps share the same two-second
		// window.
		Assert.InRange(long.Parse(helper.GetTimeStamp(false)) / 1000, now - 2, now + 2);
	}

	[Fact]
	public void BolNumTakesElevenDigitsOnly() {
		Assert.True(helper.BolNum("13800138000"));
		Assert.False(helper.BolNum("1380013800"));
		Assert.False(helper.BolNum("1380013800a"));
		Assert.False(helper.BolNum("请输入手机号码"));
	}
}
