-- Stand-in issue tracker's own table (stubs/IssueTracker): the issues of a project.
CREATE TABLE issuetracker_issues (
    pk_id serial PRIMARY KEY,
    fk_project integer NOT NULL,
    title varchar(255) NOT NULL,
    closed boolean NOT NULL DEFAULT false
);
