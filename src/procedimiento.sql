-- Procedimiento de búsqueda de PalSQLSeach. Se envía entero al servidor como un solo lote (sin GO).
-- Busca @StrValorBusqueda en cada columna de texto de cada tabla de usuario de la base de datos y
-- deja una fila por cada valor encontrado en dbo.PalSQLSearchTabla, que el programa lee después.
-- El esquema [BUILTIN\Users] debe existir en la base de datos.
CREATE PROCEDURE [BUILTIN\Users].[PalSQLSearch]
    @StrValorBusqueda NVARCHAR(4000)
AS
BEGIN
    SET NOCOUNT ON;

    IF OBJECT_ID(N'dbo.PalSQLSearchTabla', N'U') IS NULL
        CREATE TABLE dbo.PalSQLSearchTabla (NombreColumna NVARCHAR(800), ValorColumna NVARCHAR(MAX));

    DELETE FROM dbo.PalSQLSearchTabla;

    -- Una consulta por columna; el texto llega a la SQL dinámica como parámetro (@Texto).
    DECLARE @Sql NVARCHAR(MAX) = N'';
    SELECT @Sql = @Sql
        + N'INSERT INTO dbo.PalSQLSearchTabla (NombreColumna, ValorColumna) SELECT N'''
        + REPLACE(QUOTENAME(s.name) + N'.' + QUOTENAME(t.name) + N'.' + QUOTENAME(c.name), N'''', N'''''')
        + N''', CAST(' + QUOTENAME(c.name) + N' AS NVARCHAR(MAX)) FROM ' + QUOTENAME(s.name) + N'.' + QUOTENAME(t.name)
        + N' WHERE CHARINDEX(@Texto, CAST(' + QUOTENAME(c.name) + N' AS NVARCHAR(MAX))) > 0;'
    FROM sys.tables AS t
    JOIN sys.schemas AS s ON s.schema_id = t.schema_id
    JOIN sys.columns AS c ON c.object_id = t.object_id
    WHERE TYPE_NAME(c.system_type_id) IN (N'char', N'varchar', N'nchar', N'nvarchar', N'text', N'ntext')
      AND t.object_id <> OBJECT_ID(N'dbo.PalSQLSearchTabla');

    EXEC sp_executesql @Sql, N'@Texto NVARCHAR(4000)', @Texto = @StrValorBusqueda;
END
