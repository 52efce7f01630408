namespace calraFen.Properties
{
    /// <summary>
    /// Data the program carries with it rather than reads from a file.
    /// </summary>
    internal static class StaticResource
    {
        /// <summary>
        /// The categories a data folder starts with: an element per category with its id, whether it is
        /// one of income, its parent and its name.
        /// </summary>
        internal const string CategoriesDefaults = "<Categories>"
            + "<Category ID=\"351b08c1-77c1-5610-8360-f0afbe42260a\" Income=\"True\" Name=\"Gehalt\" />"
            + "<Category ID=\"07908e6c-c4ad-5b38-93d2-a10bb428cfcb\" Income=\"True\" Name=\"Sonstige Einnahmen\" />"
            + "<Category ID=\"3795dcb1-8abc-5a60-89ce-590c7283102f\" Income=\"True\" ParentID=\"07908e6c-c4ad-5b38-93d2-a10bb428cfcb\" Name=\"Zinsen\" />"
            + "<Category ID=\"34a52e77-7538-5313-b470-523c59243e51\" Income=\"True\" ParentID=\"07908e6c-c4ad-5b38-93d2-a10bb428cfcb\" Name=\"Erstattungen\" />"
            + "<Category ID=\"e0a35506-fd1a-5aac-bcb9-5148d1e9d5a1\" Income=\"True\" ParentID=\"07908e6c-c4ad-5b38-93d2-a10bb428cfcb\" Name=\"Kindergeld\" />"
            + "<Category ID=\"8b0d2c29-a798-5757-a8ce-84338ce97d0a\" Income=\"False\" Name=\"Wohnen\" />"
            + "<Category ID=\"e289887a-0c65-50e9-9aa2-541d038305ba\" Income=\"False\" ParentID=\"8b0d2c29-a798-5757-a8ce-84338ce97d0a\" Name=\"Miete\" />"
            + "<Category ID=\"b0e6dc6c-792f-5f53-8733-ab2d670c4985\" Income=\"False\" ParentID=\"8b0d2c29-a798-5757-a8ce-84338ce97d0a\" Name=\"Nebenkosten\" />"
            + "<Category ID=\"8e1d792b-d284-5479-a49e-a66b2cd9d1b1\" Income=\"False\" ParentID=\"8b0d2c29-a798-5757-a8ce-84338ce97d0a\" Name=\"Strom\" />"
            + "<Category ID=\"1ec20646-fdf2-5f9d-a4a2-0a2dc9cc5839\" Income=\"False\" ParentID=\"8b0d2c29-a798-5757-a8ce-84338ce97d0a\" Name=\"Einrichtung\" />"
            + "<Category ID=\"a535ae28-1bd5-5cfa-99c6-fcd114d662c6\" Income=\"False\" Name=\"Lebensmittel\" />"
            + "<Category ID=\"4cfed505-840a-58ed-bcaf-570b18ecccbc\" Income=\"False\" Name=\"Auto\" />"
            + "<Category ID=\"13969b52-7dcf-57b9-89d1-d943f31f438a\" Income=\"False\" ParentID=\"4cfed505-840a-58ed-bcaf-570b18ecccbc\" Name=\"Kraftstoff\" />"
            + "<Category ID=\"08ddd038-88e5-5af0-b084-43fd1807239c\" Income=\"False\" ParentID=\"4cfed505-840a-58ed-bcaf-570b18ecccbc\" Name=\"Kfz-Versicherung\" />"
            + "<Category ID=\"e0b484e6-749f-5b4c-b4e9-6e93f663816a\" Income=\"False\" ParentID=\"4cfed505-840a-58ed-bcaf-570b18ecccbc\" Name=\"Kfz-Steuer\" />"
            + "<Category ID=\"cf574bbd-5b22-554e-866e-9a08bf137759\" Income=\"False\" ParentID=\"4cfed505-840a-58ed-bcaf-570b18ecccbc\" Name=\"Werkstatt\" />"
            + "<Category ID=\"23b3f5b1-2b80-5310-b571-dbdf7bcd2050\" Income=\"False\" Name=\"Versicherungen\" />"
            + "<Category ID=\"91cee577-6b89-5c64-a4b0-0cc8df3a3e79\" Income=\"False\" Name=\"Kommunikation\" />"
            + "<Category ID=\"a791a31d-2944-5871-8c2b-6f0fe7ed3051\" Income=\"False\" ParentID=\"91cee577-6b89-5c64-a4b0-0cc8df3a3e79\" Name=\"Telefon\" />"
            + "<Category ID=\"e71df05b-4194-5e7e-bed9-c2b8652330ed\" Income=\"False\" ParentID=\"91cee577-6b89-5c64-a4b0-0cc8df3a3e79\" Name=\"Internet\" />"
            + "<Category ID=\"46576915-5b65-5f9b-8dc1-014f862889d7\" Income=\"False\" ParentID=\"91cee577-6b89-5c64-a4b0-0cc8df3a3e79\" Name=\"Rundfunkbeitrag\" />"
            + "<Category ID=\"2ec008d3-a2a5-5cc4-bced-8a7adf8d533b\" Income=\"False\" Name=\"Gesundheit\" />"
            + "<Category ID=\"b8aa4d2f-ea08-5cbb-8a96-5b01e81671c9\" Income=\"False\" Name=\"Kleidung\" />"
            + "<Category ID=\"20a4b4fe-c8d7-58ad-8ede-bd0ef963c4e4\" Income=\"False\" Name=\"Freizeit\" />"
            + "<Category ID=\"276c5581-1e55-5503-976d-19c029e7d3c8\" Income=\"False\" ParentID=\"20a4b4fe-c8d7-58ad-8ede-bd0ef963c4e4\" Name=\"Urlaub\" />"
            + "<Category ID=\"218a3780-41c3-5d72-a36c-44ef522be3dd\" Income=\"False\" ParentID=\"20a4b4fe-c8d7-58ad-8ede-bd0ef963c4e4\" Name=\"Restaurant\" />"
            + "<Category ID=\"2d52c28a-ab73-5e14-9630-79c6ce1b685e\" Income=\"False\" ParentID=\"20a4b4fe-c8d7-58ad-8ede-bd0ef963c4e4\" Name=\"Sport\" />"
            + "<Category ID=\"d1c65035-3ecc-5f11-b305-bdf8a2917c16\" Income=\"False\" Name=\"Bargeld\" />"
            + "<Category ID=\"d3f45def-7075-59d6-bb65-0eb26900a5b4\" Income=\"False\" Name=\"Gebühren\" />"
            + "<Category ID=\"c5897fdb-b02a-5426-96da-9c2da123bf37\" Income=\"False\" Name=\"Sonstige Ausgaben\" />"
            + "</Categories>";
    }
}
