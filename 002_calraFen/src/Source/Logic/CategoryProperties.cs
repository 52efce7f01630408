using System;
using static calraFen.Data;
using calraFen.Categorizing;

namespace calraFen.Logic;

/// <summary>
/// The properties a category can carry, held as editable values until the dialog is accepted.
/// </summary>
public sealed class CategoryProperties
{
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// The comma-separated key phrases of the category.
    /// </summary>
    public string Keywords { get; set; } = string.Empty;

    public bool Income { get; set; }

    /// <remarks>
    /// Text rather than a number, matching the amount fields elsewhere: a half-typed budget stays
    /// editable instead of snapping to <c>0.00</c>.
    /// </remarks>
    public string Budget { get; set; } = string.Empty;

    public System.Guid? ParentId { get; set; }

    /// <summary>
    /// The values a category currently holds.
    /// </summary>
    public static CategoryProperties FromCategory(CategoriesRow category)
    {
        return new CategoryProperties
        {
            Name = category.Name,
            Keywords = category.Keywords,
            Income = !category.IsIncomeNull() && category.Income,
            ParentId = category.IsParentIDNull() ? null : category.ParentID,
            Budget = category.IsBudgetNull() ? "0.00" : category.Budget.ToString("F2")
        };
    }

    /// <summary>
    /// <see cref="Budget"/> as a number, for the display and the check.
    /// </summary>
    public decimal BudgetValue =>
        AmountInput.TryReadNumber(Budget, out decimal? budget) ? budget ?? 0.00M : 0.00M;

    /// <summary>
    /// Whether the category would be an income category walking around with a budget.
    /// </summary>
    public bool IsIncomeWithBudget => Income && BudgetValue > decimal.Zero;

    /// <summary>
    /// Whether the category would become its own parent.
    /// </summary>
    public CategoryProblem Check(CategoriesRow category)
    {
        // A null category, as for one not yet added, never reports a problem.
        return category is not null && ParentId == category.ID
            ? CategoryProblem.SelfReference
            : CategoryProblem.None;
    }

    /// <summary>
    /// Adds a new category row and applies these properties to it.
    /// </summary>
    public CategoriesRow Add()
    {
        CategoriesRow category = Global.dataStorage.Categories.NewCategoriesRow();
        category.ID = System.Guid.NewGuid();
        category.Name = Trim(Name);
        // The row joins the table before ApplyTo, so a new set of key phrases reaches
        // AutoCategorizer.Reconsider with the category already present.
        Global.dataStorage.Categories.AddCategoriesRow(category);

        ApplyTo(category);
        return category;
    }

    /// <summary>
    /// Writes the properties onto an existing category row.
    /// </summary>
    public void ApplyTo(CategoriesRow category)
    {
        if (ParentId.HasValue)
            category.ParentID = ParentId.Value;
        else
            category.SetParentIDNull();

        category.Name = Trim(Name);

        // A change to the key phrases changes what the auto-categorizer matches.
        string newKeywords = Trim(Keywords);
        // A missing key counts as changed only when phrases are now given: null to "" is no
        // change, null to "rent" is.
        bool keywordsChanged = category.IsKeywordsNull() ? newKeywords.Length > 0 : category.Keywords != newKeywords;
        category.Keywords = newKeywords;

        category.Income = Income;
        // The budget is written even for an income category; IsIncomeWithBudget only reports that
        // case.
        category.Budget = BudgetValue;

        // Runs after every field is written, so the categorizer sees the finished category.
        if (keywordsChanged)
            AutoCategorizer.Reconsider();
    }

    private static string Trim(string value) => (value ?? string.Empty).Trim();
}
