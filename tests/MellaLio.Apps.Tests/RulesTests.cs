/*
 * Checks the shared validator's named rules and the two password helpers against fixed inputs.
 * Valid passes a value and any number of rule names to Singleton.Current.Validator, and each case
 * compares the verdict with the expected one. The password cases check both the returned flag and
 * the advice list given back through the out parameter, in order.
 */
using MellaLio.Apps.Common;
using Xunit;

namespace MellaLio.Apps.Tests;

public class RulesTests
{
    private static bool Valid(string value, params string[] rules) => Singleton.Current.Validator.Validate(value, rules);

    /// <summary>
    /// Values are judged exactly as typed: a leading or trailing space fails email and gsm, and
    /// blank text fails required.
    /// </summary>
    [Theory]
    [InlineData("required", "a", true)]
    [InlineData("required", "   ", false)]
    [InlineData("email", "jean.dupont@mail.be", true)]
    [InlineData("email", "jean@mail", false)]
    [InlineData("email", " jean@mail.be", false)]
    [InlineData("gsm", "0470123456", true)]
    [InlineData("gsm", "+32470123456", false)]
    [InlineData("gsm", "0470123456 ", false)]
    public void ARuleNamedByTheFormsAcceptsOnlyItsValues(string rule, string value, bool valid)
    {
        Assert.Equal(valid, Valid(value, rule));
    }

    [Fact]
    public void EveryRuleMustPassAndNoRuleLeavesTheValueValid()
    {
        // A value must pass every listed rule, so "jean@mail" meets required but fails email and
        // the whole check fails.
        Assert.False(Valid("jean@mail", "required", "email"));
        Assert.True(Valid("0470123456", "required", "gsm"));
        // With an empty rule list, any value is accepted.
        Assert.True(Singleton.Current.Validator.Validate("x", new string[0]));
    }

    [Fact]
    public void ANullValueFailsTheRulesAndMarksTheProfileFieldInvalid()
    {
        Assert.False(Valid(null, "login"));
        Assert.False(Valid(null, "required"));
        // Value is first set to valid text and then to null, so ErrorText has to change and show
        // MessageError.
        var input = new Models.ProfileInput("required") { MessageError = "requis", Value = "a" };
        input.Value = null;
        Assert.Equal("requis", input.ErrorText);
    }

    [Theory]
    [InlineData("abcdef", "abcxyz", true)]
    [InlineData("abcdef", "uvwxyz", false)]
    public void APasswordIsSimilarWithinHalfTheLongerLength(string oldPassword, string newPassword, bool similar)
    {
        // A similar pair yields exactly one advice, I18N.PasswordValidation_IsSimilar, and a
        // dissimilar pair yields an empty list.
        Assert.Equal(similar, PasswordValidation.IsSimilar(oldPassword, newPassword, out var advices));
        Assert.Equal(similar ? new[] { I18N.PasswordValidation_IsSimilar } : new string[0], advices);
    }

    [Theory]
    [InlineData("Jardin#77", true, new string[0])]
    [InlineData("Ab1!", true, new[] { "6 caractères au minimum" })]
    [InlineData("abcdefgh", false, new[] { "Au moins une majuscule", "Au moins un nombre", "Au moins un caratère spécial ou accentué" })]
    [InlineData("Aa1aaaaa", false, new[] { "Au moins un caratère spécial ou accentué", "Des caractères distincts" })]
    public void APasswordIsStrongWithFourKindsOfCharacterAndSaysWhatItLacks(string password, bool strong, string[] advices)
    {
        // "Ab1!" is still strong despite the length advice. "Aa1aaaaa" is not strong: it lacks a
        // special character and repeats one letter, and the advices must come in the listed order.
        Assert.Equal(strong, PasswordValidation.IsStrength(password, out var given));
        Assert.Equal(advices, given);
    }
}
