using MellaLio.Apps.Common;
using Xunit;

namespace MellaLio.Apps.Tests;

public class RulesTests
{
    private static bool Valid(string value, params string[] rules) => Singleton.Current.Validator.Validate(value, rules);

    [Theory]
    [InlineData("required", "a", true)]
    [InlineData("required", "   ", false)]
    [InlineData("notRequired", "", true)]
    [InlineData("email", "jean.dupont@mail.be", true)]
    [InlineData("email", "jean@mail", false)]
    [InlineData("email", " jean@mail.be", false)]
    [InlineData("email", "jean@mail.example", false)]
    [InlineData("gsm", "0470123456", true)]
    [InlineData("gsm", "0470 12 34 56", true)]
    [InlineData("gsm", "0032470123456", true)]
    [InlineData("gsm", "+32470123456", false)]
    [InlineData("gsm", "0370123456", false)]
    [InlineData("gsm", "0470123456 ", false)]
    [InlineData("string|max|3", "abcd", false)]
    [InlineData("string|min|2", "ab", true)]
    [InlineData("string|other|2", "ab", false)]
    [InlineData("int", "-3", false)]
    [InlineData("int|min|5", "7", true)]
    [InlineData("int|max|5", "7", false)]
    [InlineData("date", "05/03/2021", true)]
    [InlineData("date", "5/3/2021", false)]
    [InlineData("stringOnlyChar", "Jean Dupont", true)]
    [InlineData("stringOnlyChar", "jean", false)]
    [InlineData("login", " DUPONT01 ", true)]
    [InlineData("login", "dupont01", false)]
    public void ARuleNamedByTheFormsAcceptsOnlyItsValues(string rule, string value, bool valid)
    {
        Assert.Equal(valid, Valid(value, rule));
    }

    [Fact]
    public void EveryRuleMustPassAndDelegatesCountToo()
    {
        Assert.False(Valid("", "notRequired", "required"));
        Assert.True(Valid("0470123456", "required", "gsm"));
        Assert.False(Singleton.Current.Validator.Validate("x", s => true, s => s.Length > 1));
        Assert.True(Singleton.Current.Validator.Validate("x", new string[0]));
    }

    [Theory]
    [InlineData("abcdef", "abcxyz", true)]
    [InlineData("abcdef", "uvwxyz", false)]
    [InlineData("Maison2024!", "Maison2025!", true)]
    public void APasswordIsSimilarWithinHalfTheLongerLength(string oldPassword, string newPassword, bool similar)
    {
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
        Assert.Equal(strong, PasswordValidation.IsStrength(password, out var given));
        Assert.Equal(advices, given);
    }
}
